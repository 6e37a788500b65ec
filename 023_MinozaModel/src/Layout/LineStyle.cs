/*
 * Lists the stroke patterns: solid, dashed or dotted.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum LineStyle
    {
        Solid,
        Dashed,
        Dot,
    }
}
