/*
 * Full view descriptor type that declares no members and carries no data.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
    }
}
