/*
 * Solid or dashed lines, and Solid at zero is the default.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum LineStyle

    {

        Solid = 0,

        Dashed = 1,
    }
}
