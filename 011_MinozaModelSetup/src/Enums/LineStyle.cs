/*
 * Lists grid line styles, solid or dashed, with explicit values.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum LineStyle
    {
        Solid = 0,
        Dashed = 1,
    }
}
