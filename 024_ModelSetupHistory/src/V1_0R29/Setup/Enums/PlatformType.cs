/*
 * Platform kinds with explicit, widely spaced values in ascending order, where Unknown is zero.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Enums
{
  public enum PlatformType {
    Unknown = 0,
    MX = 71,
    MX2 = 76,
    SX = 116,
    MX3 = 168,
    DUET = 288,
    X4 = 315,
  }
}
