/*
 * Names the encoder kinds, from time-based to absolute.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker,
        Absolute
    }
}
