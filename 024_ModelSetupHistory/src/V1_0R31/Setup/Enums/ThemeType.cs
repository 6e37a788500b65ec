/*
 * Indoor or outdoor display theme, with Indoor as the zero default.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Enums
{
  public enum ThemeType {
    Indoor,
    Outdoor,
  }
}
