/*
 * Screen mode is NormalScreen (0) or FullScreen (1).
 */
namespace ModelSetupHistory.V1_0R25.Setup.Enums
{
    public enum LayoutScreenMode

    {

        NormalScreen = 0,

        FullScreen = 1,
    }
}
