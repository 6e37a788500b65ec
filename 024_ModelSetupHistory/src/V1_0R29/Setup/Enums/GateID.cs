/*
 * Gates I, A and B take the implicit values zero, one and two from their order.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Enums
{
  public enum GateID {
    I,
    A,
    B
  }
}
