/*
 * View settings with graphic and data descriptors, a scan ID and name, and a reference amplitude
 * indicator flag, but no palette fields.
 */
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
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
