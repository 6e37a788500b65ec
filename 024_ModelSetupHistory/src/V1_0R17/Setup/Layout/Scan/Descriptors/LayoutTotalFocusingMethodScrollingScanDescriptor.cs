/*
 * Settings for one TotalFocusingMethod scrolling scan view: descriptors, id, name, projection type
 * and palette choice; reference fields start as null.
 */
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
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
