/*
 * Gate peak detection choice; an unset field reads as First.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum PeakDetection
    {
        First,
        Max
    }
}
