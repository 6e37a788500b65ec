/*
 * Describes an S-scan view with graphic and data configuration, an ID, a name, a palette type and
 * flags for legs, enabled gates, palette and the VPA axis.
 */
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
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
        public bool ShowVpaAxis;
    }
}
