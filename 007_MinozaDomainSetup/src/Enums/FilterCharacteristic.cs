/*
 * Choices for Filter.characteristic; an unset field reads as Butterworth.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum FilterCharacteristic
    {
        Butterworth,
        Chebyshev
    }
}
