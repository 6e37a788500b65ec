/*
 * Vertical or horizontal, and Vertical at zero is the default.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum OrientationType

    {

        Vertical = 0,

        Horizontal = 1,
    }
}
