/*
 * Four values numbered 0 to 3; unset fields read None, which is 0.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.Enums
{
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
