/*
 * Settings for one TotalFocusingMethod end scan view: descriptors, id, name and palette choice.
 */
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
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
