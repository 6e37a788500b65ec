using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Rotation and axis list of one view. AxesConfiguration has no initializer and is null until
    /// assigned.
    /// </summary>
    public class LayoutScanGraphicConfiguration
    {
        /// <summary>
        /// AngleRotation set to 0 in the software [Radians].
        /// </summary>
        public double RotationAngle;

        /// <summary>
        /// List of the axes to build in this graph.
        /// </summary>
        public List<LayoutAxisConfiguration> AxesConfiguration;
    }
}
