/*
 * Four encoder types, from Time at zero through Clicker at three.
 */
namespace BusinessSetupHistory.V1_0R28.Setup.Enums
{
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }
}
