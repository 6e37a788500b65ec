/*
 * Declares an enum with two values, Minimum then Maximum, numbered 0 and 1.
 */
namespace BusinessSetupHistory.V1_0R3.Setup.Enums
{
    public enum AlarmAmplitudeLimitType { Minimum, Maximum }
}
