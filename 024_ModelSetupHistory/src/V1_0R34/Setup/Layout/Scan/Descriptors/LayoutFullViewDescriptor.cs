namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// This element was never fully developed/used.
    /// </summary>
    public class LayoutFullViewDescriptor
    {
    }
}
