/*
 * Line style; Solid is 0 and so the default value.
 */
namespace ModelSetupHistory.V1_0R35.Setup.Enums {
  public enum LineStyle {
    Solid,
    Dashed,
  }
}
