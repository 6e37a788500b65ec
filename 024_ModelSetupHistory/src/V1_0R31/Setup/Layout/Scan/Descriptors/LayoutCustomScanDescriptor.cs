/*
 * Custom scan display: its ID, its name and whether readings are shown.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;
        public int ScanID;
        public string Name;
    }
}
