/*
 * Groups the axis configurations of a scan graphic together with a rotation angle.
 */
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;

        public double RotationAngle;
    }
}
