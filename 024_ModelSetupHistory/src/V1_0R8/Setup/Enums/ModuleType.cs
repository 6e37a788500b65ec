/*
 * Module kinds with explicit, non-contiguous values; Unknown, 0, is the default.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum ModuleType
    {
        Unknown = 0,
        PAG3_32x128 = 65554,
        PAG3_32x128PR = 65561,

        Freedom_32x128 = 65568,
        Freedom_16x128 = 65570,
        Freedom_16x64 = 65571,
        Freedom_UT = 65572,
    }
}
