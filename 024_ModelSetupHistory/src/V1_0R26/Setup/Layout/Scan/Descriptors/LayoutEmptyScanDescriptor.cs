/*
 * Holds only a scan ID and a name.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutEmptyScanDescriptor
  {
    public int ScanID;

    public string Name;
  }
}
