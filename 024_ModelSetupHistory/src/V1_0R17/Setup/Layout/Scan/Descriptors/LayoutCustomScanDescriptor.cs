/*
 * Settings for one custom scan view: id, name and a readings flag.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;
        public int ScanID;
        public string Name;
    }
}
