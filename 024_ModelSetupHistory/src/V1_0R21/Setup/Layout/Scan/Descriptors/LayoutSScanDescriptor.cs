/*
 * Describes an S-scan view: the common graphic, data, ID, name and palette fields, plus flags for
 * showing legs and enabled gates.
 */
using ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Descriptors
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
