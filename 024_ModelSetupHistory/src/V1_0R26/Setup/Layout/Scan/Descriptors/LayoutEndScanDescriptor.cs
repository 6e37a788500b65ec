/*
 * Plain settings for an end-scan view: graphic and data descriptors, an ID, a name, and palette
 * visibility and type.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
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
