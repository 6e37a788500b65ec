/*
 * Scan kinds, explicit 0 to 4, with Empty as zero default.
 */
namespace ModelSetupHistory.V1_0R34.Setup.Enums {
  public enum ScanType {
    Empty = 0,
    AScan = 1,
    SScan = 2,
    ScanPlan = 3,
    Custom = 4,
  }
}
