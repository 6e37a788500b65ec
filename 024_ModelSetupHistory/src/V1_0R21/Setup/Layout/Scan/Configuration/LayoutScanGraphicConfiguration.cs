/*
 * Groups the per-axis settings of one scan view with the view's rotation angle.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }
}
