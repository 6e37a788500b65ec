using ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors
{
  /// <summary>
  /// Display settings for an end view: graphics under the name GraphicConfiguration, data source,
  /// ScanId, name and palette.
  /// </summary>
  public class LayoutEndScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfiguration;
    
    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanId;

    public string Name;

    public bool ShowPalette;

    public PaletteType PaletteType;

  }
}
