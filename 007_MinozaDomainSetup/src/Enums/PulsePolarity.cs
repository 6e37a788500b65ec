/*
 * Three pulse polarity choices; Positive is the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum PulsePolarity
    {
        Positive,
        Negative,
        Actual
    }
}
