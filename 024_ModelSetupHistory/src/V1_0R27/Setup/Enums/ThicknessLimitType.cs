/*
 * Two thickness limit kinds: Maximum is zero and Minimum is one, set explicitly.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Enums
{
    public enum ThicknessLimitType

    {

        Maximum = 0,

        Minimum = 1,
    }
}
