/*
 * Encoder kinds numbered 0 to 3 in declared order; Time is the default.
 */
namespace BusinessSetupHistory.V1_0R27.Setup.Enums
{
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }
}
