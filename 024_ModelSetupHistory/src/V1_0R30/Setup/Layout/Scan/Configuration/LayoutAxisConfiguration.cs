/*
 * Display settings for one axis of a scan view: type, orientation, inversion, ruler and gate
 * indicator flags, grid definition, zoom and a cursor list.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R30.Setup.Enums;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration
{
    public class LayoutAxisConfiguration
    {
        public AxisType Type;
        public OrientationType AxisOrientation;
        public bool Invert;

        public bool ShowRuler;
        public bool ShowGateIndicators;


        public AxisGridDefinition GridDefinition;
        public LayoutItemZoom Zoom;
        public List<LayoutItemCursor> Cursors;
    }
}
