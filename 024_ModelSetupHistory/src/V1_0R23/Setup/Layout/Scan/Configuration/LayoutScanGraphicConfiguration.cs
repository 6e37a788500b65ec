/*
 * Holds a scan graphic's per-axis configurations and its rotation angle.
 */
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;

        public double RotationAngle;
    }
}
