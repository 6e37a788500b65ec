/*
 * Holds a custom view's scan ID, name and a readings flag.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;

        public int ScanID;

        public string Name;
    }
}
