/*
 * Lists the four plot sides that a display axis can dock against.
 */
namespace Minoza.Model.Layout.Axes
{
    public enum DockPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
