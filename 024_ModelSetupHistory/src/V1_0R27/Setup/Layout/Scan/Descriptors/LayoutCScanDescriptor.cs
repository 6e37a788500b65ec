/*
 * Describes a C-scan view: graphic and data configuration, scan ID, name and palette settings,
 * plus a data source ID and a vertical flag.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using Configuration;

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
