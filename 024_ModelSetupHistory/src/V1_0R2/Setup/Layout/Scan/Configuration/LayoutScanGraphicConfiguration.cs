using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R2.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Describes the configuration of the graphical representation of a layout.
    /// </summary>
    public class LayoutScanGraphicConfiguration
    {
        /// <summary>
        /// The axis configuration.
        /// </summary>
        public List<LayoutAxisConfiguration> AxesConfiguration;

        /// <summary>
        /// The scan rotation angle. Cannot be null. 
        /// </summary>
        public double RotationAngle;
    }
}
