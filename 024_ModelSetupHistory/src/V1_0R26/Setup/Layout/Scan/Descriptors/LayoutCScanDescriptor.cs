/*
 * Plain settings for a C-scan view: graphic and data descriptors, an ID, a name, palette options,
 * a data source ID and an orientation flag.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutCScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;

    public bool ShowPalette;

    public PaletteType PaletteType;

    public int DataSourceId;

    public bool IsVertical = false;
  }
}
