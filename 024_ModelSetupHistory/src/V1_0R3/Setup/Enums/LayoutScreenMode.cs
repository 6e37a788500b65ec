/*
 * Screen mode for a layout: normal or full screen; default normal.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Enums
{
    public enum LayoutScreenMode
    {
        NormalScreen,
        FullScreen
    }
}
