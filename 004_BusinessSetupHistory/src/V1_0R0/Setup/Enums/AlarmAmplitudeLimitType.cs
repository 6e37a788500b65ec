/*
 * Two limit kinds: Minimum has value 0 and is the default.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum
    }
}
