/*
 * End view settings for total focusing method data: graphic and data descriptors, scan ID, name,
 * palette flag and palette type.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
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
