/*
 * Groups the per-axis configurations of a scan graphic with its rotation angle.
 */
using System.Collections.Generic;


namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        #region Variables

        public List<LayoutAxisConfiguration> AxesConfiguration;

        public double RotationAngle;
        #endregion
    }
}
