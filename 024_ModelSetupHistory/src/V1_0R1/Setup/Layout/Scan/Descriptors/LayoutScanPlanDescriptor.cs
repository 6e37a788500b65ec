using ModelSetupHistory.V1_0R1.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R1.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes a scan plan displayable on screen.
    /// </summary>
    public class LayoutScanPlanDescriptor
    {
        /// <summary>The axis configuration.</summary>
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        
        /// <summary>
        /// If true, the probes and the wedges are displayed.
        /// </summary>
        public bool DisplayProbesAndWedges;

        /// <summary>
        /// If true, the Time of Flight Diffraction visualization is displayed.
        /// </summary>
        public bool DisplayTimeOfFlightDiffractionVisualization;

        /// <summary>
        /// If true, the formations visualizations are displayed.
        /// </summary>
        public bool DisplayFormationsVisualizations;

        /// <summary>
        /// The three display flags default to false. A new scan plan descriptor therefore has the
        /// probe, TOFD and formation displays all off.
        /// </summary>
        public int ScanID;
        public string Name;
    }
}
