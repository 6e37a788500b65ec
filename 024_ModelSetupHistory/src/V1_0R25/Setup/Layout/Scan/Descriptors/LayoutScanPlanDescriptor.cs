/*
 * Describes a scan plan view: its graphic configuration, toggles for drawing probes and wedges,
 * time-of-flight diffraction and formations, and its scan ID and name.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanPlanDescriptor
    {
        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration.LayoutScanGraphicConfiguration GraphicConfiguration;

        public bool DisplayProbesAndWedges;

        public bool DisplayTimeOfFlightDiffractionVisualization;

        public bool DisplayFormationsVisualizations;

        public int ScanID;

        public string Name;
    }
}
