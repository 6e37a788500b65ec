/*
 * Lists the shapes a line can take: a straight line, an arc or an ellipse.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum LineType
    {
        Line,
        Arc,
        Ellipse
    }
}
