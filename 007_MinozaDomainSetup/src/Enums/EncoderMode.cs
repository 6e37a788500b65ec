/*
 * Three encoder modes; StepQuadrature is the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum EncoderMode
    {
        StepQuadrature,
        StepClockSsi,
        SingleQuadrature
    }
}
