/*
 * Plain settings for a B-scan view: graphic and data descriptors, an ID, a name, and palette
 * visibility and type.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutBScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;

    public bool ShowPalette;

    public PaletteType PaletteType;
  }
}
