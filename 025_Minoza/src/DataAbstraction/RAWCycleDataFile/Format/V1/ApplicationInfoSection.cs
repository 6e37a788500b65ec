/*
 * Reserved-size constants for this section: a minimum of 20 and a default of 50.
 */
namespace Minoza.DataAbstraction.RAWCycleDataFile.Format.V1
{
    internal static class ApplicationInfoSection
    {
        public const long MinimumReservedSize = 20;
        public const long DefaultReservedSize = 50;
    }
}
