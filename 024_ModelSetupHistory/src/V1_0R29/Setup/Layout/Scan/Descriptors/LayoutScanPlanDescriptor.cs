/*
 * Plan view settings: a graphic configuration, an ID and name, and flags for probes and wedges,
 * TimeOfFlightDiffraction visualization and formation visualizations, with no data descriptor.
 */
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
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
