using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of one envelope view. Its ID field is spelled ScanId, not ScanID as in the
    /// other descriptors, so any code matching on field names must use this spelling.
    /// </summary>
    public class LayoutEnvelopeScanDescriptor
    {
        /// <summary>
        /// Configuration of the applied axes.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig;

        /// <summary>
        /// Definition of data to show.
        /// </summary>
        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// The unique ID of the layout (Envelope-Scan) Gate to show.
        /// </summary>
        public int ScanId;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;

        public bool ShowReferenceAmplitudeIndicators;
        public bool ShowPositionIndicators;
    }
}
