/*
 * Apart from Unknown at zero, the values lie between 65554 and 65576 with gaps, so a stored value
 * must match one exactly.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
{
    public enum ModuleType

    {

        Unknown = 0,

        PAG3_32x128 = 65554,

        PAG3_32x128PR = 65561,

        Freedom_32x128 = 65568,

        Freedom_16x128 = 65570,

        Freedom_16x64 = 65571,

        Freedom_64x128 = 65576,

        Freedom_UT = 65572,
    }
}
