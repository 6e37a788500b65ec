/*
 * Mutable settings for one B-scan layout item: graphic and data descriptors, an id and a name, and
 * whether and which palette to show.
 */
using ModelSetupHistory.V1_0R28.Setup.Enums;
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    public class LayoutBScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig { get; set; }
        public LayoutScanDataDescriptor DataDescriptor { get; set; }

        public int ScanID { get; set; }
        public string Name { get; set; }

        public bool ShowPalette { get; set; }

        public PaletteType PaletteType { get; set; }
    }
}
