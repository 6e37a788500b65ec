/*
 * Describes an end-scan view with graphic and data descriptors, an id, a name and a palette
 * choice. Here the fields are spelled GraphicConfiguration and ScanId.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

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
