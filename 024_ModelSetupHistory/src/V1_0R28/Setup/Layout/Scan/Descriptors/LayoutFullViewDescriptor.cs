namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe node tag for node type LayoutFullViewDescriptor.
    /// </summary>
    public class LayoutFullViewDescriptor
    {
    }
}
