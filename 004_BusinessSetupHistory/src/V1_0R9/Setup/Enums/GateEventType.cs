/*
 * Gate event kinds: Crossing is 0, Peak is 1.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    public enum GateEventType
    {
        Crossing,
        Peak
    };
}
