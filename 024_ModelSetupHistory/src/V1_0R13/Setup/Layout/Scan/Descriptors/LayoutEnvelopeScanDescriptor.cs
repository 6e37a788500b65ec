using ModelSetupHistory.V1_0R13.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R13.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes the Envelope of Slots A-Data.
    /// </summary>
    public class LayoutEnvelopeScanDescriptor
    {
        /// <summary>
        /// GraphicConfig and DataDescriptor both start null until assigned.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig = null;

        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// The id is spelled ScanId, not ScanID. Member-name based mapping must use this spelling.
        /// </summary>
        public int ScanId;
        public string Name;

        /// <summary>
        /// If true, the reference amplitude indicators are displayed.
        /// </summary>
        public bool ShowReferenceAmplitudeIndicators;

        /// <summary>
        /// If true, the position indicators are displayed.
        /// </summary>
        public bool ShowPositionIndicators;
    }
}
