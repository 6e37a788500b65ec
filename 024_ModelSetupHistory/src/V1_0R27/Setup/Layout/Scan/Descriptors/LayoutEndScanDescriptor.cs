/*
 * Describes an end-scan view: graphic and data configuration, scan ID, name and palette settings.
 * Its fields are spelled GraphicConfiguration and ScanId here.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Configuration;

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
