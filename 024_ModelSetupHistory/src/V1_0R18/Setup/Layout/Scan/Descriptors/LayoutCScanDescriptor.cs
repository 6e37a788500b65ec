/*
 * Settings for a C-scan view: graphic and data descriptors, identifier, name, palette toggle and
 * type, a data source id and a vertical flag.
 */
using ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Descriptors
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
