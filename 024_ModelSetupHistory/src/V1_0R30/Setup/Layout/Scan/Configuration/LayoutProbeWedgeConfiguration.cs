/*
 * Declares a class with no members, so its instances carry no settings.
 */
namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration
{
    public class LayoutProbeWedgeConfiguration
    {
    }
}
