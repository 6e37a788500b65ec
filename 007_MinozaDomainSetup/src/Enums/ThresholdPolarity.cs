/*
 * Gate threshold polarity choices; an unset field reads as Radiofrequency.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum ThresholdPolarity
    {
        Radiofrequency,
        FullWave,
        HalfWave,
        Crossing,
        Negative,
        Positive
    }
}
