/*
 * Describes one axis of a scan view: its type, orientation, inversion, ruler and gate-indicator
 * flags, grid definition, zoom, and a cursor list that is null until assigned.
 */
using System.Collections.Generic;

using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration
{
    public class LayoutAxisConfiguration
    {
        #region Variables

        public AxisType Type;

        public OrientationType AxisOrientation;

        public bool Invert;

        public bool ShowRuler;

        public bool ShowGateIndicators;

        public AxisGridDefinition GridDefinition;

        public LayoutItemZoom Zoom;

        public List<LayoutItemCursor> Cursors;
        #endregion
    }
}
