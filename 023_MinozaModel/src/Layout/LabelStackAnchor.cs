/*
 * Lists nine anchors, one for each pairing of top, center or bottom with left, center or right.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum LabelStackAnchor
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }
}
