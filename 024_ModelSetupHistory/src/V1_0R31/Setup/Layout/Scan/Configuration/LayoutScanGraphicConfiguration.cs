/*
 * Graphic settings shared by scan descriptors: one configuration per axis and a rotation angle.
 */
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }
}
