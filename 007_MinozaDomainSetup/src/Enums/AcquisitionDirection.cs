/*
 * Two acquisition directions; Positive is the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum AcquisitionDirection
    {
        Positive,
        Negative
    }
}
