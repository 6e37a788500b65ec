/*
 * Gate event kind, where Crossing at zero is the default and Peak is 1.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum GateEventType

    {

        Crossing = 0,

        Peak = 1,
    }
}
