/*
 * Plain data for a custom scan: an ID, a name and a readings flag.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutCustomScanDescriptor
  {
    public bool ShowReadings;

    public int ScanID;

    public string Name;
  }
}
