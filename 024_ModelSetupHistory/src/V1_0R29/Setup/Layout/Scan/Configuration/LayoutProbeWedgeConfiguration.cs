/*
 * Has no fields at all; every instance holds no settings.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration
{
    public class LayoutProbeWedgeConfiguration
    {
    }
}
