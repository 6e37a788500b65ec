/*
 * Describes a C-scan view with the same fields as the B-scan descriptor, plus a data source id and
 * a vertical orientation flag.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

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
