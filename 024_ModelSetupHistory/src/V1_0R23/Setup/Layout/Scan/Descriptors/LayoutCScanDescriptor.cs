/*
 * Describes a C-scan view: graphic and data configuration, an ID, a name, palette settings, a data
 * source ID and a vertical flag.
 */
using ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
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
