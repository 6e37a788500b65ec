/*
 * Settings for one axis of a scan graphic: type, orientation, inversion, ruler and gate indicator
 * flags, plus its grid, zoom and list of cursors.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration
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
