/*
 * Describes a scan plan view: a graphic configuration, an ID, a name, and flags for showing probes
 * and wedges, diffraction visualization and formations.
 */
using ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
{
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
