/*
 * Groups the axis configurations of one scan graphic with a rotation angle for that graphic.
 */
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration
{
   public class LayoutScanGraphicConfiguration
   {
      public List<LayoutAxisConfiguration>      AxesConfiguration;
      public double                             RotationAngle;
   }
}
