/*
 * Describes a total focusing method scrolling scan view with graphic and data configuration, ID,
 * name, projection type, palette visibility and palette type.
 */
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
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
