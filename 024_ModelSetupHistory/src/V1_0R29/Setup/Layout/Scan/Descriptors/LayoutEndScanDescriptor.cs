/*
 * View settings with graphic and data descriptors, a palette flag and type; the ID field is named
 * ScanId here, not ScanID.
 */
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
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
