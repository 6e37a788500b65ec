using System.Collections.Generic;
using ModelSetupHistory.V1_0R34.Setup.Enums;
using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// One axis of a scan view. Cursors has no initializer, so it is null until it is assigned or
    /// deserialized. Check it before iterating.
    /// </summary>
    public class LayoutAxisConfiguration
    {
        public AxisType Type;

        /// <summary>
        /// Axis orientation. 
        /// IMPORTANT: Orientation must match the Layout.Dimensions orientation
        /// of the view containing it.
        /// </summary>
        public OrientationType AxisOrientation;

        /// <summary> Invert this axis, called "deporté" in Minoza Shell. </summary>
        public bool Invert;

        public bool ShowRuler;
        public bool ShowGateIndicators;
        public AxisGridDefinition GridDefinition;
        public LayoutItemZoom Zoom;

        public List<LayoutItemCursor> Cursors;
    }
}
