/*
 * Four corner positions for a counterbore. The Plate and Pipe counterbore dictionaries use these
 * as keys.
 */
namespace Minoza.BusinessCore.Specimen
{
    public enum CounterboreType
    {
        TopLeft,

        TopRight,

        BottomLeft,

        BottomRight
    }
}
