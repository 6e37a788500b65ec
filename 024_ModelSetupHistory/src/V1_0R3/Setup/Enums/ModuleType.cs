/*
 * Maps each module kind to a numeric code; Unknown is zero, so an unset value reads Unknown.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Enums
{
    public enum ModuleType
    {
        Unknown = 0,
        PAG3_32x128 = 0x010012,
        PAG3_32x128PR = 0x010019,
        Freedom_32x128 = 0x010020,
        Freedom_16x128 = 0x010022,
        Freedom_16x64 = 0x010023,
        Freedom_UT = 0x010024,
    }
}
