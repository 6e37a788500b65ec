/*
 * Describes an end scan view with graphic and data descriptors, a scan ID and name, and palette
 * settings. Its fields are named GraphicConfiguration and ScanId, unlike GraphicConfig and ScanID
 * on most sibling descriptors.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutEndScanDescriptor
    {
        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration.LayoutScanGraphicConfiguration GraphicConfiguration;

        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors.LayoutScanDataDescriptor DataDescriptor;

        public int ScanId;

        public string Name;

        public bool ShowPalette;

        public PaletteType PaletteType;
    }
}
