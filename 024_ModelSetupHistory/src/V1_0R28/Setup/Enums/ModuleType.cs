/*
 * Module kinds on an unsigned 64-bit base, where Unknown is zero and every other member has an
 * explicit, non-consecutive value. Because the list is not sorted by value, compare any new value
 * with all listed ones.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Enums
{
    public enum ModuleType : ulong

    {

        Unknown = 0,

        PA_16x128 = 65537,

        UT8 = 65540,

        PA_32x128 = 65546,

        PA_16x16 = 65548,

        PAG3_32x128 = 65554,

        PA_16x64 = 65555,

        PAG3_16x128 = 65556,

        PAG3_16x64 = 65557,

        UTG3_2C_EQUG108 = 65558,

        PAG3_16x64_EQUG109 = 65559,

        UTG3_1C_EQAG121 = 65560,

        PAG3_32x128PR = 65561,

        /// <summary>
        /// This member and the next carry the two largest values, larger than every member that
        /// follows them.
        /// </summary>
        PA_16x16M = 65662,

        PA_16x64M = 65663,

        Freedom_32x128 = 65568,

        Freedom_16x128 = 65570,

        Freedom_16x64 = 65571,

        Freedom_64x128 = 65576,

        Freedom_UT = 65572,
    }
}
