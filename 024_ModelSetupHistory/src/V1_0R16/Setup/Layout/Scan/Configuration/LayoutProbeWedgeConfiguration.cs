namespace ModelSetupHistory.V1_0R16.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Has no members, so an instance holds no probe or wedge settings.
    /// </summary>
    public class LayoutProbeWedgeConfiguration
    {
    }
}
