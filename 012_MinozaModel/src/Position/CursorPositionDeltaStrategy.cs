/*
 * Two strategies with explicit values, so default(CursorPositionDeltaStrategy) is Simple.
 */
namespace Minoza.Model.Position
{
    public enum CursorPositionDeltaStrategy
    {
        Simple = 0,
        Absolute = 1,
    }
}
