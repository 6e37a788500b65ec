/*
 * Graphic configuration for a scan view: a list of per-axis settings plus a rotation angle. Each
 * axis has a type, orientation, inversion, ruler and gate indicators, grid, zoom and cursors. The
 * formation, probe-wedge and specimen configurations declare no fields.
 */
using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup.Layout.Scan.Configuration
{
    public class LayoutAxisConfiguration
    {
        public AxisType Type;
        public OrientationType AxisOrientation;
        public Boolean Invert;
        public Boolean ShowRuler;
        public Boolean ShowGateIndicators;
        public AxisGridDefinition GridDefinition;
        public LayoutItemZoom Zoom;
        public List<LayoutItemCursor> Cursors;
    }

    public class LayoutFormationConfiguration
    {
    }

    public class LayoutProbeWedgeConfiguration
    {
    }

    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }

    public class LayoutSpecimenConfiguration
    {
    }
}
