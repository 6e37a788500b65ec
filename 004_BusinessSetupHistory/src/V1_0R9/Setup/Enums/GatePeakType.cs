/*
 * Which gate peak counts: Highest is 0, First is 1.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    public enum GatePeakType
    {
        Highest,
        First
    };
}
