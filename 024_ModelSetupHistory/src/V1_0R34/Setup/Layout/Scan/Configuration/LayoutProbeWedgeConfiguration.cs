/* V1.0r34 has no Laout Probe Wedge setup. */
namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Has no members because this format version stores no probe and wedge settings.
    /// </summary>
    public class LayoutProbeWedgeConfiguration
    {
    }
}
