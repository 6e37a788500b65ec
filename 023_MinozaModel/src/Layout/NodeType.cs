/*
 * Tells layout nodes that are areas apart from those that split.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum NodeType
    {
        Area,
        Split
    }
}
