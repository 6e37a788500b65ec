namespace ModelSetupHistory.V1_0R14.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Describes the configuration of a formation..
    /// </summary>
    public class LayoutFormationConfiguration
    {
        // This formation configuration currently does not have additional info to display. 
    }
}
