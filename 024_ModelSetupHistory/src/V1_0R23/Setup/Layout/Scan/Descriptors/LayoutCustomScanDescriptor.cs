/*
 * Describes a custom scan view by ID and name, with a readings flag.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;

        public int ScanID;

        public string Name;
    }
}
