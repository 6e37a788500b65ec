/*
 * Carries just a scan ID and a name, with no display settings.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Layout.Scan.Descriptors
{
    public class LayoutEmptyScanDescriptor
    {
        public int ScanID;
        public string Name;
    }
}
