/*
 * Holds a total focusing method end-scan entry as plain fields: graphic and data settings, scan
 * ID, name, and palette visibility and type.
 */
using ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Descriptors
{
  public class LayoutTotalFocusingMethodEndScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;
    
    public LayoutScanDataDescriptor DataDescriptor;
    
    public int ScanID;
    
    public string Name;
    
    public bool ShowPalette;
    
    public PaletteType PaletteType;
  }
}
