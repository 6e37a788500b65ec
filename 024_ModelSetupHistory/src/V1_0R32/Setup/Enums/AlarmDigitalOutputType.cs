/*
 * Which of three digital outputs an alarm drives, with None at zero.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Enums
{
  public enum AlarmDigitalOutputType {
    None,
    Dout1,
    Dout2,
    Dout3,
  }
}
