/*
 * Which position a value refers to: measure, reference or data.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Enums
{
  public enum PositionType {
    Measure,
    Reference,
    Data,
  }
}
