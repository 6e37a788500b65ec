/*
 * Describes an envelope scan view: graphic and data descriptors, an id, a name, and flags for
 * reference amplitude and position indicators.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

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
