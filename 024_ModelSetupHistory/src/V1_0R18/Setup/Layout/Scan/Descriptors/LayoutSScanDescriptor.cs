/*
 * Settings for an S-scan view: graphic and data descriptors, identifier, name, toggles for legs,
 * enabled gates and palette, and a palette type.
 */
using ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Descriptors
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
