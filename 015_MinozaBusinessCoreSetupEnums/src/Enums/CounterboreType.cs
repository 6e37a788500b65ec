/*
 * Names the four corners where a counterbore can sit.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
