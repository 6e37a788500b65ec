/*
 * Minimal scan view entry that holds only a scan ID and a name.
 */
namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
{
    public class LayoutEmptyScanDescriptor
    {
        public int ScanID;

        public string Name;
    }
}
