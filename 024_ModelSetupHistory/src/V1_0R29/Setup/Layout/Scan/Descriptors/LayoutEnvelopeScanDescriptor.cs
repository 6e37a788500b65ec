/*
 * View settings with graphic and data descriptors, an ID named ScanId, a name, and flags for
 * reference amplitude and position indicators.
 */
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
{
    public class LayoutEnvelopeScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanId;
        public string Name;

        public bool ShowReferenceAmplitudeIndicators;
        public bool ShowPositionIndicators;
    }
}
