/*
 * Describes a custom scan view by its ID and name, with a flag for showing readings.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;

        public int ScanID;

        public string Name;
    }
}
