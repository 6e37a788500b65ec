/*
 * Axis kinds for Dimension.axis; U is the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum AxisType
    {
        U,
        V,
        W,
        UCoordinate,
        VCoordinate,
        UBeam,
        Ultrasound
    }
}
