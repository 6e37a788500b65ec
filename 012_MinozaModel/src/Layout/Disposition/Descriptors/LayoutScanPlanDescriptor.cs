/*
 * Describes a scan plan view. Type is fixed to ScanType.ScanPlan, and it has no data descriptor
 * because it derives from LayoutScanDescriptor directly. Three flags choose which visualizations
 * appear.
 */
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutScanPlanDescriptor : LayoutScanDescriptor
    {
        public bool DisplayProbesAndWedges { get; set; }
        public bool DisplayTimeOfFlightDiffractionVisualization { get; set; }
        public bool DisplayFormationsVisualizations { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutScanPlanDescriptor()
        {
            Type = ScanType.ScanPlan;
        }
    }
}
