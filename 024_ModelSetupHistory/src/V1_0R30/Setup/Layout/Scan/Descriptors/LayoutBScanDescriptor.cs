/*
 * B-scan view settings: graphic and data descriptors, scan ID, name, and whether and which palette
 * is shown.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
{
    public class LayoutBScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
