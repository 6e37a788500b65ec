/*
 * Describes one layout entry with a split part, a scan part and a debug name; equality and hashing
 * rest on LayoutID alone.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout
{
    using ModelSetupHistory.V1_0R32.Setup.Layout.NodeDefinitions;

    public class LayoutDisposition : System.IEquatable<LayoutDisposition>
    {
        public int LayoutID;
        public string DebugName;
        public LayoutItemDispositionSplit  Split;
        public LayoutItemDispositionScan   Scan;

        public bool Equals(LayoutDisposition other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // DebugName, Split and Scan are ignored, so two dispositions with the same LayoutID
            // but different contents count as the same entry in sets and dictionaries.
            return LayoutID == other.LayoutID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LayoutDisposition);
        }

        public override int GetHashCode()
        {
            return LayoutID.GetHashCode();
        }
    }
}
