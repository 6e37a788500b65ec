/*
 * Groups the per-axis configurations of a scan graphic with a rotation angle.
 */
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R16.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }
}
