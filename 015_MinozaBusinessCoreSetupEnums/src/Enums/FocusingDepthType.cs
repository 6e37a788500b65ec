/*
 * Chooses how focusing depth is applied: true depth, half path, unfocused or projection.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing,
        UnfocusedFocusing,
        Projection
    }
}
