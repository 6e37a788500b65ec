/*
 * Configures one axis of a scan graphic: its type and orientation, whether it is inverted, ruler
 * and gate indicator display, grid definition, zoom state, and a list of cursors.
 * LayoutScanGraphicConfiguration.AxesConfiguration collects these for each graphic.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R25.Setup.Enums;
using ModelSetupHistory.V1_0R25.Setup.Layout;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration
{
    public class LayoutAxisConfiguration
    {
        public ModelSetupHistory.V1_0R25.Setup.Enums.AxisType Type;

        public ModelSetupHistory.V1_0R25.Setup.Enums.OrientationType AxisOrientation;

        public bool Invert;

        public bool ShowRuler;

        public bool ShowGateIndicators;

        public ModelSetupHistory.V1_0R25.Setup.Layout.AxisGridDefinition GridDefinition;

        public ModelSetupHistory.V1_0R25.Setup.Layout.LayoutItemZoom Zoom;

        public List<ModelSetupHistory.V1_0R25.Setup.Layout.LayoutItemCursor> Cursors;
    }
}
