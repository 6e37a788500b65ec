/*
 * Has no fields, so instances carry no view settings.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
    }
}
