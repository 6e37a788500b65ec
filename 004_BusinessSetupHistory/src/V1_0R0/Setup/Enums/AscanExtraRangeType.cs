/*
 * Four range choices: None has value 0 and is the default.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
