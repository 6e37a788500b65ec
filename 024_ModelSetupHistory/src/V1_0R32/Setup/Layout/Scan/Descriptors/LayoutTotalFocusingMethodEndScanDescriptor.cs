/*
 * Describes a total focusing method end scan view: its graphic and data configuration, ID, name,
 * palette visibility and palette type.
 */
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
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
