/*
 * Settings for one axis of a scan view: its type and orientation, display flags, grid, zoom and
 * cursor list. None of the fields has an initializer.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Configuration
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
