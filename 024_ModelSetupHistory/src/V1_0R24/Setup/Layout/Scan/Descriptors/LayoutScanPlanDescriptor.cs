/*
 * Describes a scan plan view: a graphic configuration, an id and name, and flags for drawing
 * probes and wedges, TOFD visualization and formations.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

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
