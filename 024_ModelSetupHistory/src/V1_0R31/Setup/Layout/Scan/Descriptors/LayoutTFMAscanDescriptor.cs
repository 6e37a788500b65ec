/*
 * Descriptor with graphic and data settings, scan identity and a flag for reference amplitude
 * indicators.
 */
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
{
    public class LayoutTFMAscanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowReferenceAmplitudeIndicators;
    }
}
