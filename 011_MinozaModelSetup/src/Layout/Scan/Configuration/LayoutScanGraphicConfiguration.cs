/*
 * Groups the graphic settings of a scan view: one entry per axis, plus a rotation angle.
 */
using System.Collections.Generic;

namespace Minoza.Model.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;
        public double RotationAngle;
    }
}
