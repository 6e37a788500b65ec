/*
 * Describes an end-scan view: graphic and data configuration, an ID, a name and palette settings.
 * Its fields are spelled GraphicConfiguration and ScanId.
 */
using ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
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
