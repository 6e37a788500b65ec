/*
 * Describes an S-scan view: graphic and data descriptors, an id, a name, flags for legs and
 * enabled gates, and the palette to show.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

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
