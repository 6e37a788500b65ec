/*
 * Settings for one envelope scan view: descriptors, id, name and two indicator flags; reference
 * fields start as null.
 */
using ModelSetupHistory.V1_0R17.Setup.Enums;
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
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
