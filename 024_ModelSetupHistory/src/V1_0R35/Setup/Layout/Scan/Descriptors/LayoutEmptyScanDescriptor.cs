/*
 * Holds only the id and name of an empty scan view.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutEmptyScanDescriptor
    {
        #region Variables

        public int ScanID;

        public string Name;
        #endregion
    }
}
