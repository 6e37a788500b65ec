/*
 * Maximum and Minimum thickness limits, implicitly numbered zero and one.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Enums
{
  public enum ThicknessLimitType {
    Maximum,
    Minimum,
  }
}
