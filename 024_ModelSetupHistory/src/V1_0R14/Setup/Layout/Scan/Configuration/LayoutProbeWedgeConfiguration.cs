namespace ModelSetupHistory.V1_0R14.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Describes the properties of a wedge or a probe.
    /// </summary>
    public class LayoutProbeWedgeConfiguration
    {
        // This probe wedge configuration does not currently have any additional info to display. 
    }
}
