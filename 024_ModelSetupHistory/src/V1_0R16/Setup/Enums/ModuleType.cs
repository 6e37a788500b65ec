/*
 * Module kinds with explicit hexadecimal values that are not in declared order. An unset field
 * defaults to 0, which is Unknown.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum ModuleType
    {
        Unknown = 0,
        PAG3_32x128 = 0x010012,
        PAG3_32x128PR = 0x010019,
        Freedom_32x128 = 0x010020,
        Freedom_16x128 = 0x010022,
        Freedom_16x64 = 0x010023,
        Freedom_64x128 = 0x010028,
        Freedom_UT = 0x010024,
    }
}
