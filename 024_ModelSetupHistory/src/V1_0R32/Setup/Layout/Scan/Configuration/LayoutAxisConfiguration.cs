/*
 * Describes one axis of a scan graphic: its type, orientation, inversion, ruler and gate-indicator
 * flags, grid definition, zoom and list of cursors.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration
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
