/*
 * Three two-member enums; an unset field of any of them holds its first member, value zero.
 */
namespace BusinessSetupHistory.V1_0R43.Setup.Enums
{
    public enum AlarmAmplitudeLimitType
    {
        Minimum, 
        Maximum
    }
    public enum AlarmGateSignalState
    {
        Signaled,
        NotSignaled
    }
    public enum AlarmOperator
    {
        And,
        Or
    }
}
