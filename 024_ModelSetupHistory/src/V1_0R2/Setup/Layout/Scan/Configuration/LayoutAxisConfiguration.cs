using System.Collections.Generic;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Describes the properties of an axis of a scan.
    /// </summary>
    public class LayoutAxisConfiguration
    {
        /// <summary>
        /// The axis type.
        /// </summary>
        public AxisType Type;

        /// <summary>
        /// The scan axis orientation type.
        /// </summary>
        public OrientationType AxisOrientation;

        /// <summary>
        /// If true, invert axis.
        /// </summary>
        public bool Invert;

        /// <summary>
        /// If true, shows the ruler.
        /// </summary>
        public bool ShowRuler;


        /// <summary>
        /// Grid and boundaries
        /// </summary>
        public AxisGridDefinition GridDefinition;

        /// <summary>
        /// Zoom description
        /// </summary>
        public LayoutItemZoom Zoom = null;

        /// <summary>
        /// Cursor definition
        /// </summary>
        public List<LayoutItemCursor> Cursors;
    }
}
