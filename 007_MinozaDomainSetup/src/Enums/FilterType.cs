/*
 * Choices for Filter.filterType; the zero default is Bandpass, not None.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum FilterType
    {
        Bandpass,
        Highpass,
        Lowpass,
        Notch,
        None
    }
}
