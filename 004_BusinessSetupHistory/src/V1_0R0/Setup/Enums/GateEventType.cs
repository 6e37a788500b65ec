/*
 * Two gate event kinds, Crossing and Peak; Crossing is default.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum GateEventType
    {
        Crossing,
        Peak
    }
}
