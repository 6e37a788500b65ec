/*
 * Describes a B-scan view: graphic and data descriptors, an id and name, and whether and which
 * palette to show.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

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
