/*
 * S-scan display descriptor: graphic and data settings, scan identity, leg and gate overlays, a
 * palette choice and a flag for the Vpa axis.
 */
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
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
