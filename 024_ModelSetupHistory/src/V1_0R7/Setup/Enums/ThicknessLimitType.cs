/*
 * Selects whether a thickness limit acts as a maximum or a minimum.
 */
namespace ModelSetupHistory.V1_0R7.Setup.Enums
{
    public enum ThicknessLimitType
    {
        Maximum = 0,
        Minimum = 1,
    }
}
