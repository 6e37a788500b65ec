/*
 * Screen modes: NormalScreen is 0, the default, and FullScreen is 1.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum LayoutScreenMode
    {
        NormalScreen = 0,
        FullScreen = 1,
    }
}
