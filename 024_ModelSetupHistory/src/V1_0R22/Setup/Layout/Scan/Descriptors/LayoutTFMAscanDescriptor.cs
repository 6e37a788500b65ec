using ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors
{
  /// <summary>
  /// Display settings for the TFMAscan view: graphics, data source, id and name only.
  /// </summary>
  public class LayoutTFMAscanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;
  }
}
