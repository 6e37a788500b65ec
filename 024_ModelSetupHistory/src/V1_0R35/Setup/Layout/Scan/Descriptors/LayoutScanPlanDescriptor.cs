/*
 * Holds a scan plan view's graphic configuration, id and name, and flags for drawing probes and
 * wedges, time-of-flight diffraction and formations.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanPlanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfiguration;

        public bool DisplayProbesAndWedges;

        public bool DisplayTimeOfFlightDiffractionVisualization;

        public bool DisplayFormationsVisualizations;

        public int ScanID;

        public string Name;

        #endregion
    }
}
