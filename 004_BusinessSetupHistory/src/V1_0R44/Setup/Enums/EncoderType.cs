/*
 * Four encoder kinds numbered 0 to 3; Time is 0.
 */
using System;

namespace BusinessSetupHistory.V1_0R44.Setup.Enums
{
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }
}
