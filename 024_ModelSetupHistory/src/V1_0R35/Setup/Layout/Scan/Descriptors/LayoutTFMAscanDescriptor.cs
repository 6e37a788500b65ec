/*
 * Holds a TFM A-scan view's graphic and data descriptors, id and name, and whether reference
 * amplitude indicators are shown.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutTFMAscanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowReferenceAmplitudeIndicators;
        #endregion
    }
}
