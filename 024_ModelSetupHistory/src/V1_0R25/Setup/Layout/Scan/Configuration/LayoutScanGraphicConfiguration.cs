/*
 * Groups the axis configurations of one scan graphic with the angle the graphic is rotated by.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;

        public double RotationAngle;
    }
}
