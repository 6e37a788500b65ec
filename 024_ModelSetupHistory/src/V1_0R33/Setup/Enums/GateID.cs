/*
 * Identifies one of three gates, I, A or B, numbered 0 to 2.
 */
namespace ModelSetupHistory.V1_0R33.Setup.Enums
{
  public enum GateID {
    I,
    A,
    B
  }
}
