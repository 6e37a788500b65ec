/*
 * Declares an empty full-view descriptor class with no fields or behavior.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
    }
}
