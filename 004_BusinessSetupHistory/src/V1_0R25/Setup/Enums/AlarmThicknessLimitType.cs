/*
 * Thickness limit kinds backed by int: Minimum is 0, Maximum is 1.
 */
namespace BusinessSetupHistory.V1_0R25.Setup.Enums
{
    public enum AlarmThicknessLimitType : int { Minimum, Maximum }
}
