/*
 * Three symmetry choices; DoubleVBevel is the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum Symmetry
    {
        DoubleVBevel,
        DoubleUBevel,
        Single
    }
}
