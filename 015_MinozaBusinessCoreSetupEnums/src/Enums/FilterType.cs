/*
 * Chooses the signal filter: none, low-pass, band-pass, high-pass or notch.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass,
        Notch
    }
}
