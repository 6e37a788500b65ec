/*
 * Scan plan view settings: a graphic configuration with no data descriptor, three display flags,
 * scan ID and name. The graphic field is named GraphicConfiguration.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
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
