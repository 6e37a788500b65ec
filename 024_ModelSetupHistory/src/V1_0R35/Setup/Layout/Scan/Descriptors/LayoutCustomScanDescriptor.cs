/*
 * Holds a custom scan view's id, its name, and whether it shows readings.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        #region Variables

        public int ScanID;

        public string Name;

        public bool ShowReadings;

        #endregion
    }
}
