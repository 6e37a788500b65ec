/*
 * Encoder kinds stored as int, valued 0 to 3 in declared order.
 */
namespace BusinessSetupHistory.V1_0R26.Setup.Enums
{
    public enum EncoderType : int { Time, ClockDirection, Quad, Clicker }
}
