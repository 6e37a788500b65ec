/*
 * Two surface kinds; Top is the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum SurfaceType
    {
        Top,
        FullSurface
    }
}
