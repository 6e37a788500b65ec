/*
 * Declares a layout configuration class with no fields or methods.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration
{
    public class LayoutProbeWedgeConfiguration
    {
    }
}
