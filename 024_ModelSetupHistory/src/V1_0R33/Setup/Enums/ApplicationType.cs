/*
 * Four application kinds, with Unknown first so an unset field reads as Unknown.
 */
namespace ModelSetupHistory.V1_0R33.Setup.Enums
{
  public enum ApplicationType {
    Unknown,
    MXU,
    OmniPC,
    ScanPlanApp,
  }
}
