/*
 * Ultrasound mode choices for PaUt; an unset field reads as Volumetric.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum UltrasoundMode
    {
        Volumetric,
        Monospectral,
        Surface
    }
}
