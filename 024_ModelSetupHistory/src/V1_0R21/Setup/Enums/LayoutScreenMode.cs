/*
 * Normal or full screen, and NormalScreen at zero is the default.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
{
    public enum LayoutScreenMode

    {

        NormalScreen = 0,

        FullScreen = 1,
    }
}
