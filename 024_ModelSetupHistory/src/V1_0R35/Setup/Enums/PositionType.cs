/*
 * Position kinds: Measure 0 (default), Reference 1, Data 2.
 */
namespace ModelSetupHistory.V1_0R35.Setup.Enums {
  public enum PositionType {
    Measure,
    Reference,
    Data,
  }
}
