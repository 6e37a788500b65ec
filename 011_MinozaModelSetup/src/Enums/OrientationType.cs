/*
 * Says whether a split or an axis runs vertically or horizontally.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum OrientationType
    {
        Vertical = 0,
        Horizontal = 1,
    }
}
