/*
 * Describes a TFM A-scan view by its graphic and data descriptors and its scan ID and name. It has
 * no display toggles of its own.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutTFMAscanDescriptor
    {
        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration.LayoutScanGraphicConfiguration GraphicConfig;

        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors.LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;
    }
}
