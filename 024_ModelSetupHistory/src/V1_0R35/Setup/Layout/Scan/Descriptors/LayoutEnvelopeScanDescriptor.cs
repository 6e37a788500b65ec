/*
 * Holds an envelope scan view's graphic and data descriptors, id and name, and flags for reference
 * amplitude and position indicators.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutEnvelopeScanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanId;

        public string Name;

        public bool ShowReferenceAmplitudeIndicators;

        public bool ShowPositionIndicators;
        #endregion
    }
}
