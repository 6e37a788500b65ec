/*
 * Solid or dashed line drawing; an unset field reads as Solid.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Enums
{
  public enum LineStyle {
    Solid,
    Dashed,
  }
}
