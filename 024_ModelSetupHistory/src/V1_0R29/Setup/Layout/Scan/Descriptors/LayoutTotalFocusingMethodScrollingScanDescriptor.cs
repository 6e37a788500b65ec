/*
 * View settings with graphic and data descriptors, a scan ID and name, a projection type, and a
 * palette flag and palette type; among these descriptors only this one has a projection type.
 */
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
{
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public TotalFocusingMethodProjectionType ProjectionType;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
