/*
 * Lists view perspectives, including a top view whose axis is reversed.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum Perspective
    {
        Top,
        Side,
        End,
        ThreeDimensional,
        TopAxisReversed
    }
}
