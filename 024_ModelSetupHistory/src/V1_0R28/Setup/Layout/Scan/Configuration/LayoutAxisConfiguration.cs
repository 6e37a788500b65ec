using System.Collections.Generic;
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration
{
    /// <summary>
    ///     Store configuration for scan axis.
    /// </summary>
    public class LayoutAxisConfiguration
    {
        /// <summary>
        /// One entry of LayoutScanGraphicConfiguration.AxesConfiguration. Type and AxisOrientation
        /// are separate enums, so any combination can be saved. Null reference members are left out
        /// of the XML.
        /// </summary>
        public AxisType Type;

        public OrientationType AxisOrientation;

        /// <summary>
        /// Invert the scan axis.
        /// </summary>
        public bool Invert;

        /// <summary>
        /// Show or hide axis ruler.
        /// </summary>
        public bool ShowRuler;

        /// <summary>
        /// Show or hide gate indicators on axis.
        /// </summary>
        public bool ShowGateIndicators;

        /// <summary>
        /// Describe axis grid type.
        /// </summary>
        public AxisGridDefinition GridDefinition;

        /// <summary>
        /// Axis zoom configuration.
        /// </summary>
        public LayoutItemZoom Zoom;

        /// <summary>
        /// All visible axis cursors.
        /// </summary>
        public List<LayoutItemCursor> Cursors;
    }
}
