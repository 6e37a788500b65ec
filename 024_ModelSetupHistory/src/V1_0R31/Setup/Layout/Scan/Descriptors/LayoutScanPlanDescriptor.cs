/*
 * Scan plan display descriptor. Its graphic field is named GraphicConfiguration rather than
 * GraphicConfig, and it holds flags for the visualizations and the scan ID and name.
 */
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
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
