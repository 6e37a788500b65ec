/*
 * Declares no members, so an instance holds no configuration values.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration
{
   public class LayoutProbeWedgeConfiguration
   {
   }
}
