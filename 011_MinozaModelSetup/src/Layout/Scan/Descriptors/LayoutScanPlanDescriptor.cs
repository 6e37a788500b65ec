/*
 * Describes a scan plan view: graphic settings, id, name, and flags for showing probes and wedges,
 * time-of-flight diffraction, and formations.
 */
using System;
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanPlanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        public Boolean DisplayProbesAndWedges;
        public Boolean DisplayTimeOfFlightDiffractionVisualization;
        public Boolean DisplayFormationsVisualizations;
        public int ScanID;
        public string Name;
    }
}
