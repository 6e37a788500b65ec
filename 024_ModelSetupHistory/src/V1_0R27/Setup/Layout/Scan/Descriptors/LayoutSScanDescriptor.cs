/*
 * Describes an S-scan view: graphic and data configuration, scan ID, name, flags for legs and
 * enabled gates, and palette settings.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using Configuration;

    public class LayoutSScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowLegs;

        public bool ShowEnabledGates;

        public bool ShowPalette;

        public PaletteType PaletteType;
    }
}
