/*
 * Whether scan data carries amplitude or position; Amplitude is zero.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
{
  public enum DataType {
    Amplitude,
    Position
  }
}
