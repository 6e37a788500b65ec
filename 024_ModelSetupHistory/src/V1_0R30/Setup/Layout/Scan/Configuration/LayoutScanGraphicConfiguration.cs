/*
 * Graphic settings of a scan view: one configuration per axis plus a rotation angle.
 */
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }
}
