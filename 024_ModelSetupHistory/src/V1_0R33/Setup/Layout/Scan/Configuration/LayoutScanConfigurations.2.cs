using System.Collections.Generic;
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Settings for one axis of a view; a view keeps one per axis in AxesConfiguration.
    /// </summary>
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

    public class LayoutFormationConfiguration
    {
    }

    public class LayoutProbeWedgeConfiguration
    {
    }

    /// <summary>
    /// Per-view graphic settings: a list of axis configurations and a single rotation angle.
    /// </summary>
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }

    public class LayoutSpecimenConfiguration
    {
    }
}
