/*
 * Settings for one scan plan view: a graphic configuration, id, name and three display flags.
 */
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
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
