/*
 * Describes a B-scan view: graphic and data configuration, an ID, a name, and palette display and
 * type.
 */
using ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
{
    public class LayoutBScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowPalette;

        public PaletteType PaletteType;
    }
}
