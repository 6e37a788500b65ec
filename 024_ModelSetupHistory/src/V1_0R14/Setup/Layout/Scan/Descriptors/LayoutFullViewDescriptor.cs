namespace ModelSetupHistory.V1_0R14.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes the full view Data displayable on screen.
    /// </summary>
    public class LayoutFullViewDescriptor
    {
        // This descriptor does not currently have a child node or additional info. 
    }
}
