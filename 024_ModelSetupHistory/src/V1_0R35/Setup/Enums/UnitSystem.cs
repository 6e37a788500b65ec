/*
 * Unit system; Metric is 0, so it is the default.
 */
namespace ModelSetupHistory.V1_0R35.Setup.Enums {
  public enum UnitSystem {
    Metric,
    Imperial,
  }
}
