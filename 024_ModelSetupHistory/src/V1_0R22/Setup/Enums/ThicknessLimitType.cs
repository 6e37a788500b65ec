/*
 * Selects which thickness bound applies, and Maximum at zero is the default.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum ThicknessLimitType

    {

        Maximum = 0,

        Minimum = 1,
    }
}
