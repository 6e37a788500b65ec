/*
 * Four encoder kinds, Time at zero through Clicker at three.
 */
using System;

namespace BusinessSetupHistory.V1_0R42.Setup.Enums
{
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }
}
