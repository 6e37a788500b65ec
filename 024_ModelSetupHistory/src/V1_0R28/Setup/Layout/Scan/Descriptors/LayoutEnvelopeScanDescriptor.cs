/*
 * Data for an envelope scan view: graphic and data descriptors, scan identity and name, and two
 * flags for reference-amplitude and position indicators.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type LayoutEnvelopeDescriptor.
    /// </summary>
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
