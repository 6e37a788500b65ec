/*
 * How an A-scan trace is drawn: hollow or filled, in one or two colors.
 */
namespace ModelSetupHistory.V1_0R33.Setup.Enums
{
  public enum AscanAppearanceType {
    Hollow,
    Fill,
    Hollow2Colors,
    Fill2Colors
  }
}
