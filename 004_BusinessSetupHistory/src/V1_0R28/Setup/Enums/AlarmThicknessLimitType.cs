/*
 * Minimum or maximum thickness limit, declared on an explicit int base.
 */
namespace BusinessSetupHistory.V1_0R28.Setup.Enums
{
    public enum AlarmThicknessLimitType : int { Minimum, Maximum }
}
