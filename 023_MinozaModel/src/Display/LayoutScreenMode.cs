/*
 * Layout display in normal mode or full screen.
 */
namespace Minoza.Model.Display
{
    public enum LayoutScreenMode
    {
        NormalScreen,
        FullScreen,
    }
}
