/*
 * Sum gain set as Custom at zero or Auto at one.
 */
using System;

namespace BusinessSetupHistory.V1_0R41.Setup.Enums
{
    public enum SumGainMode
    {
        Custom,
        Auto
    }
}
