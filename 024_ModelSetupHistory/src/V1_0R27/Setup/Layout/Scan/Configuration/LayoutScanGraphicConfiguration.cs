/*
 * Groups a scan's per-axis configurations with one rotation angle for the whole graphic.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Configuration
{
    using System.Collections.Generic;

    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;

        public double RotationAngle;
    }
}
