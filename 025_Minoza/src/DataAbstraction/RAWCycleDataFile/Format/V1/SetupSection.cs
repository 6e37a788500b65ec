/*
 * Reserved-size constants for this section: a minimum of 1,048,576 (1*1024*1024) and a default of
 * 6,291,456.
 */
namespace Minoza.DataAbstraction.RAWCycleDataFile.Format.V1
{
    internal static class SetupSection
    {
        public const long MinimumReservedSize = 1 * 1024 * 1024;
        public const long DefaultReservedSize = 6 * 1024 * 1024;
    }
}
