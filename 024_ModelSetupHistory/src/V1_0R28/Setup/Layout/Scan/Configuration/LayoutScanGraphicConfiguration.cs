using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration
{
    /// <summary>
    ///     Store graphic scan configuration between scans.
    /// </summary>
    public class LayoutScanGraphicConfiguration
    {
        /// <summary>
        ///     All scan axes.
        /// </summary>
        public List<LayoutAxisConfiguration> AxesConfiguration;

        /// <summary>
        /// Left at 0 when the element is absent from a saved setup.
        /// </summary>
        public double RotationAngle;
    }
}
