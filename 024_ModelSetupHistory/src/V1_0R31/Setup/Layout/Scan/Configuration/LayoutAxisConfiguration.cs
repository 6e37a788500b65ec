/*
 * Settings for one display axis: type, orientation, inversion, ruler and gate indicators, grid,
 * zoom and a list of cursors.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R31.Setup.Enums;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration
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
