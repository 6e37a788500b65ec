namespace ModelSetupHistory.V1_0R14.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Describes the properties of a specimen.
    /// </summary>
    public class LayoutSpecimenConfiguration
    {
        // This specimen configuration does not currently have any additional info to display. 
    }
}
