/*
 * End-scan view settings. Unlike most descriptors here, its fields are spelled
 * GraphicConfiguration and ScanId, so code matching fields by name must use these names.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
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
