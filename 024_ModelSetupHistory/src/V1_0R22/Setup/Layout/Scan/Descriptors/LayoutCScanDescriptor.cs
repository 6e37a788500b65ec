using ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors
{
  /// <summary>
  /// Display settings for a C-scan view: the common graphics, data, id, name and palette fields,
  /// plus a data source id and a vertical flag.
  /// </summary>
  public class LayoutCScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;

    public bool ShowPalette;

    public PaletteType PaletteType;

    public int DataSourceId;

    public bool IsVertical;
  }
}
