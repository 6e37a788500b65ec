/*
 * Describes a scan plan view: its graphic configuration, ID and name, and flags for showing probes
 * and wedges, time-of-flight diffraction and formations.
 */
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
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
