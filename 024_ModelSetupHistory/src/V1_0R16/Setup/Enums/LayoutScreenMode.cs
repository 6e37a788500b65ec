/*
 * Layout screen modes, where NormalScreen is 0 and FullScreen is 1 implicitly.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum LayoutScreenMode
    {
        NormalScreen,
        FullScreen
    }
}
