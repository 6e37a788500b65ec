using System;
using ModelSetupHistory.V1_0R33.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R33.Setup.Layout
{
    /// <summary>
    /// One screen layout: a split tree and a scan node, identified by LayoutID.
    /// </summary>
    public class LayoutDisposition : IEquatable<LayoutDisposition>
    {
        public int LayoutID;
        public string DebugName;
        public LayoutItemDispositionSplit Split;
        public LayoutItemDispositionScan Scan;

        public bool Equals(LayoutDisposition other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only LayoutID is compared. Two layouts with the same id but different names or trees
            // count as equal.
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
