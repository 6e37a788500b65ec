
namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;

internal static class SetupSection
{
    /// <summary>
    /// One sixth of the 6 MiB default, so 1 MiB, derived so the two values stay in proportion.
    /// </summary>
    public const long MinimumReservedSize = DataFileDefinition.SetupSections.DefaultReservedSize / 6;  // A setup is made almost entirely of rcd xml files.
    public const long DefaultReservedSize = DataFileDefinition.SetupSections.DefaultReservedSize;	    // Needed for more than 100 probes with 64 elements.
    // Older file (Mentor for example have only 8 elements probe), need at least 4 MB for two groups
}
