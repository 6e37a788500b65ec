using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type Scan Plan.
    /// </summary>
    public class LayoutScanPlanDescriptor
    {
        // ReSharper disable InconsistentNaming
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        /// <summary>
        /// Unlike the other graphic descriptors, no DataDescriptor is stored; only these three
        /// visibility switches and identity.
        /// </summary>
        public bool DisplayProbesAndWedges;
        public bool DisplayTimeOfFlightDiffractionVisualization;
        public bool DisplayFormationsVisualizations;

        // ReSharper restore InconsistentNaming
        public int ScanID;
        public string Name;
    }
}
