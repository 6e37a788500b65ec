/*
 * Orientation choices for DiscreteGrid; an unset field reads as NotApplicable.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum UCoordinateOrientation
    {
        NotApplicable,
        Axial,
        Circumferential
    }
}
