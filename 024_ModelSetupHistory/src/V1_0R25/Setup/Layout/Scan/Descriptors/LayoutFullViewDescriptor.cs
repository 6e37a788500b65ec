/*
 * Declares a full view descriptor type that holds no data.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
    }
}
