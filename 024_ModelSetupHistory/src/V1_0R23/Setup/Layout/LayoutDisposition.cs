/*
 * Identifies one layout by ID and holds its split tree and scan node. Equality and hashing use
 * only the ID.
 */
using System;
using ModelSetupHistory.V1_0R23.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R23.Setup.Layout
{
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

            // Two layouts with the same ID are equal even if their DebugName, Split or Scan
            // differ. A hashed set of layouts therefore holds at most one layout per ID.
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
