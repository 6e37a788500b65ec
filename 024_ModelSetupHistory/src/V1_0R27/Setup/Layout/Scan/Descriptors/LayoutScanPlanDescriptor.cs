/*
 * Describes a scan plan view: graphic configuration, scan ID and name, and flags for showing
 * probes and wedges, diffraction and formation visualizations.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using Configuration;

    public class LayoutScanPlanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        public bool DisplayProbesAndWedges;
        public bool DisplayTimeOfFlightDiffractionVisualization;
        public bool DisplayFormationsVisualizations;

        public int ScanID;

        public string Name;
    }
}
