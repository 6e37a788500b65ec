/*
 * Custom view entry: a readings flag, a scan ID and a name.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;
        public int ScanID;
        public string Name;
    }
}
