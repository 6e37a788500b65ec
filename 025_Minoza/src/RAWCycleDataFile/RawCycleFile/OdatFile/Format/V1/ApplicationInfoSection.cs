
/*
 * Sets the application info section's reserved sizes in bytes: a minimum of 20, and a default of
 * 50 taken from DataFileDefinition.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;

internal static class ApplicationInfoSection
{
    public const long MinimumReservedSize = 20;  // In  bytes.
    public const long DefaultReservedSize = DataFileDefinition.ApplicationInfoSection.DefaultReservedSize;
}
