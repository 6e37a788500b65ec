/*
 * Identifies an empty scan slot by its scan ID and name.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutEmptyScanDescriptor
    {
        public int ScanID;

        public string Name;
    }
}
