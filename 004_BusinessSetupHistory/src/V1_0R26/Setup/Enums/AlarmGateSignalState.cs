/*
 * Gate states an alarm can test: Signaled is 0 and the default.
 */
namespace BusinessSetupHistory.V1_0R26.Setup.Enums
{
    public enum AlarmGateSignalState { Signaled, NotSignaled }
}
