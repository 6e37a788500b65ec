/*
 * And, Or or None; an unset field reads as And, not None.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Enums
{
  public enum BooleanOperator {
    And,
    Or,
    None
  }
}
