/*
 * Describes a total focusing method end view: graphic and data configuration, scan ID, name,
 * palette settings, and a flag that selects the legacy pipeline.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Configuration;

    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowPalette;

        public PaletteType PaletteType;

        public bool UseLegacyPipeline;
    }
}
