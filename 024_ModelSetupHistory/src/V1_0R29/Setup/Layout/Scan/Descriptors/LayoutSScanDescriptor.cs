/*
 * View settings with graphic and data descriptors, a scan ID and name, flags for legs and enabled
 * gates, and a palette flag and palette type.
 */
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
{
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
