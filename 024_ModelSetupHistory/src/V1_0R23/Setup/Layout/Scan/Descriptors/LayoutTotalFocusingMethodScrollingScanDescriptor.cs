/*
 * Describes a total focusing method scrolling scan view: graphic and data configuration, an ID, a
 * name, a projection type, and palette display and type.
 */
using ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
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
