/*
 * Scan pattern for DiscreteGrid; an unset field reads as SinglePoint.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum ScanPattern
    {
        SinglePoint,
        Rectilinear
    }
}
