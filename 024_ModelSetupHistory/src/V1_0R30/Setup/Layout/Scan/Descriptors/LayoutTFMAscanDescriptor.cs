/*
 * TFMA scan view settings: graphic and data descriptors, scan ID, name and a reference amplitude
 * indicator flag.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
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
