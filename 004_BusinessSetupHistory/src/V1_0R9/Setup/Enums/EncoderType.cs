/*
 * Encoder kinds, numbered 0 to 3 from Time to Clicker.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }
}
