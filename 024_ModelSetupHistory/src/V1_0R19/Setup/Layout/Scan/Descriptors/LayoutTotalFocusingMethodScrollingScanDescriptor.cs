/*
 * Describes a TFM scrolling-scan view: its graphic and data configuration, ID and name, a
 * projection type, and whether a palette is shown and which one.
 */
using ModelSetupHistory.V1_0R19.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R19.Setup.Layout.Scan.Descriptors
{
  public class LayoutTotalFocusingMethodScrollingScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;

    public TotalFocusingMethodProjectionType ProjectionType;

    public bool ShowPalette;

    public PaletteType PaletteType;
  }
}
