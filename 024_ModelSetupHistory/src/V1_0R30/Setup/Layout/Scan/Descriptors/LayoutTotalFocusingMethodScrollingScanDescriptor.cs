/*
 * Scrolling view settings for total focusing method data. It holds graphic and data descriptors,
 * scan ID, name, a projection type, and the palette flag and type.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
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
