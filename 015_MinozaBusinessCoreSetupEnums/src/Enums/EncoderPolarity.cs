/*
 * Chooses whether an encoder's polarity is normal or inverse.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum EncoderPolarity
    {
        Normal,
        Inverse
    }
}
