/*
 * Wedge orientation. Normal is zero, so it is the default value.
 */
namespace Minoza.BusinessCore.Mechanical
{
    public enum WedgeOrientation
    {
        Normal = 0,
        Reversed = 1,
    }
}
