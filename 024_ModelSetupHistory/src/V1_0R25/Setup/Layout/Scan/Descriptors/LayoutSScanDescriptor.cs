/*
 * Describes an S-scan view: graphic and data descriptors, a scan ID and name, flags for legs and
 * enabled gates, and palette display and type.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutSScanDescriptor
    {
        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration.LayoutScanGraphicConfiguration GraphicConfig;

        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors.LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowLegs;

        public bool ShowEnabledGates;

        public bool ShowPalette;

        public PaletteType PaletteType;
    }
}
