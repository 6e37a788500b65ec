/*
 * Describes a B-scan view: graphic and data configuration, scan ID and name, and whether a palette
 * is shown and which one.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using Configuration;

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
