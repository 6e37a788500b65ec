namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors
{
  /// <summary>
  /// Minimal scan view holding an id, a name and a readings toggle.
  /// </summary>
  public class LayoutCustomScanDescriptor
  {
    public bool ShowReadings;

    public int ScanID;

    public string Name;
  }
}
