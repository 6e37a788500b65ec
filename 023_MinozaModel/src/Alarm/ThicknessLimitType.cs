/*
 * Thickness limit a condition checks; Maximum is value 0 and Minimum is value 1.
 */
namespace Minoza.Model.Alarm
{
    public enum ThicknessLimitType
    {
        Maximum,
        Minimum,
    }
}
