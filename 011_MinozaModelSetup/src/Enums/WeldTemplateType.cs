/*
 * Lists the weld bevel templates with fixed values, starting with V at zero.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum WeldTemplateType
    {
        V = 0,
        DoubleV = 1,
        VOffset = 2,
        DoubleVOffset = 3,
        U = 4,
        J = 5,
        Erw = 6,
    }
}
