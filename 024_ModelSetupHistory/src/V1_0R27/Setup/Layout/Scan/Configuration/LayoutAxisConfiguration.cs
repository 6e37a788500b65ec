/*
 * Configures one scan axis: its type and orientation, inversion, ruler and gate-indicator flags,
 * and its grid, zoom and cursor settings.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Configuration
{
    using System.Collections.Generic;
    using ModelSetupHistory.V1_0R27.Setup.Enums;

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
