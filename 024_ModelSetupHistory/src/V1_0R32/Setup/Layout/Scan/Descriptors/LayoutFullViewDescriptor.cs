/*
 * Declares an empty descriptor class that has no fields or methods.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
    }
}
