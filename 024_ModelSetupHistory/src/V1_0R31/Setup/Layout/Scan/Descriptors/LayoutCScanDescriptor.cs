/*
 * C-scan display descriptor. It has the B-scan fields plus a data source ID and a flag for
 * vertical orientation.
 */
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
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
