/*
 * Describes a custom scan view by id and name, with a flag for showing readings.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;

    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;
        public int ScanID;
        public string Name;
    }
}
