/*
 * Two gate event kinds: Crossing at 0, Peak at 1.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Enums
{
    public enum GateEventType

    {

        Crossing = 0,

        Peak = 1,
    }
}
