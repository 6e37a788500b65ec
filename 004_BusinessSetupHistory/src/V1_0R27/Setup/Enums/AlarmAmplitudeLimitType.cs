/*
 * Amplitude alarm limit kinds: Minimum is 0 and the default, Maximum is 1.
 */
namespace BusinessSetupHistory.V1_0R27.Setup.Enums
{
    public enum AlarmAmplitudeLimitType { Minimum, Maximum }
}
