/*
 * Settings for one end scan view; the fields here are named ScanId and GraphicConfiguration, not
 * ScanID and GraphicConfig.
 */
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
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
