/*
 * Custom scan view entry with only a readings flag, scan ID and name.
 */
namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;

        public int ScanID;

        public string Name;
    }
}
