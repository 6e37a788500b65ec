/*
 * Describes an envelope scan view: its graphic and data configuration, an ID, a name and two
 * indicator visibility flags.
 */
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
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
