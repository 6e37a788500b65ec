/*
 * Weld bevel symmetry: symmetric, or straight on the left or right side.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum WeldSymmetry
    {
        Symmetric,
        StraightLeft,
        StraightRight
    }
}
