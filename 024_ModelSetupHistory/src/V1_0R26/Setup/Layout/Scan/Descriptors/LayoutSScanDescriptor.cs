/*
 * Plain settings for an S-scan view: graphic and data descriptors, an ID, a name, flags for legs
 * and gates, and palette visibility and type.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutSScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;

    public bool ShowLegs;

    public bool ShowEnabledGates;

    public bool ShowPalette;

    public PaletteType PaletteType;
  }
}
