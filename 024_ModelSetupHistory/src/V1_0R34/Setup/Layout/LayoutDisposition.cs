/*
 * Holds a layout's split tree and scan node under a layout ID, with equality and hash based on
 * that ID alone.
 */
using ModelSetupHistory.V1_0R34.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R34.Setup.Layout
{
    public class LayoutDisposition : System.IEquatable<LayoutDisposition>
    {
        public LayoutItemDispositionSplit Split;

        // Added for multi-group application.
        public LayoutItemDispositionScan Scan;
        public int LayoutID;
        public string DebugName;

        #region IEquatable Interface
        public bool Equals(LayoutDisposition other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                // Split, Scan and DebugName are ignored, so two dispositions with the same
                // LayoutID are equal whatever their trees hold.
                return LayoutID == other.LayoutID;
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LayoutDisposition);
        }

        public override int GetHashCode()
        {
            return LayoutID.GetHashCode();
        }
        #endregion
    }
}
