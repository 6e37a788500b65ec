using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of the scan plan view. Its axis field is named GraphicConfiguration, not
    /// GraphicConfig as in the other descriptors. The three deprecated Display flags are still part
    /// of the stored format.
    /// </summary>
    public class LayoutScanPlanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfiguration;

        /// <summary>
        /// Shows/Hides probes and wedges isometrics.
        /// Deprecated, the Probe will always shown.
        /// </summary>
        public bool DisplayProbesAndWedges;

        /// <summary>
        /// Shows/Hides Time of Flight Diffraction (TOFD) isometric.
        /// Deprecated, the TODF visualization will always shown when used.
        /// </summary>
        public bool DisplayTimeOfFlightDiffractionVisualization;

        /// <summary>
        /// Shows/Hides Formations isometrics.
        /// Deprecated, the Formation visualization will always appear when used.
        /// </summary>
        public bool DisplayFormationsVisualizations;

        /// <summary>
        /// The unique ID of the layout (Scan Plan).
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;
    }
}
