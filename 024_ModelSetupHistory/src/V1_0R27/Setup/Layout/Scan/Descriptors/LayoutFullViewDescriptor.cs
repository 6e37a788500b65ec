/*
 * Holds no fields and has an empty constructor, so an instance carries no settings.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
        public LayoutFullViewDescriptor()
        {
        }
    }
}
