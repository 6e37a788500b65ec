/*
 * Root entry of a layout. It holds an ID, a debug name, a split tree and a scan node, and its
 * equality and hash depend on LayoutID alone.
 */
using System;
using ModelSetupHistory.V1_0R30.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R30.Setup.Layout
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

            // DebugName, Split and Scan are ignored, so two dispositions with different trees are
            // equal whenever their IDs match.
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
