/*
 * Two width modes: Custom is 0 and the default, Auto is 1.
 */
using System;

namespace BusinessSetupHistory.V1_0R44.Setup.Enums
{
    public enum PulseWidthType
    {
        Custom,
        Auto
    }
}
