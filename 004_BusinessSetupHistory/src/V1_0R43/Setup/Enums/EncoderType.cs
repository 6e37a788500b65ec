/*
 * Four encoder kinds numbered 0 to 3; Time is the default.
 */
using System;

namespace BusinessSetupHistory.V1_0R43.Setup.Enums
{
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }
}
