/*
 * Describes an empty scan slot with only an ID and a name.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
{
    public class LayoutEmptyScanDescriptor
    {
        public int ScanID;

        public string Name;
    }
}
