/*
 * Graphic settings used by the view descriptors: one configuration per axis plus a rotation angle.
 */
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }
}
