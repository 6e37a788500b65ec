/*
 * B-scan display descriptor: graphic and data settings, scan ID and name, and a palette choice
 * with its visibility flag.
 */
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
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
