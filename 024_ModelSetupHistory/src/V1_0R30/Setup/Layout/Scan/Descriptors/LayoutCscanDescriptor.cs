/*
 * C-scan view settings: graphic and data descriptors, scan ID, name and palette, plus a data
 * source ID and a vertical flag.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
{
    public class LayoutCScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
        public int DataSourceId;
        public bool IsVertical;
    }
}
