/*
 * Describes an envelope view: graphic and data configuration, scan ID, name, and flags for
 * reference amplitude and position indicators.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using Configuration;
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
