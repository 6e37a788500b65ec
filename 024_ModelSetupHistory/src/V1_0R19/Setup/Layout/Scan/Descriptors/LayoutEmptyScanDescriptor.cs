/*
 * Identifies an empty scan slot by its ID and name only.
 */
namespace ModelSetupHistory.V1_0R19.Setup.Layout.Scan.Descriptors
{
  public class LayoutEmptyScanDescriptor
  {
    public int ScanID;

    public string Name;
  }
}
