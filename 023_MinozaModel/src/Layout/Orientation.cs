/*
 * Gives the two orientations, horizontal and vertical, that display axes use among others.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }
}
