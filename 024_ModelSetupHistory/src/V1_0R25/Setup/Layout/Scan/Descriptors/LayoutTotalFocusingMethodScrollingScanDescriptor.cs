/*
 * Describes a total focusing method scrolling scan view: graphic and data descriptors, a scan ID
 * and name, a projection type, and palette display and type.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration.LayoutScanGraphicConfiguration GraphicConfig;

        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors.LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public TotalFocusingMethodProjectionType ProjectionType;

        public bool ShowPalette;

        public PaletteType PaletteType;
    }
}
