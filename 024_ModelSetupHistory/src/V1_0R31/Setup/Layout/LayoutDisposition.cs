/*
 * Root of a layout: an ID, a debug name, a split node and a scan node. Identity rests on the ID
 * alone.
 */
using System;
using ModelSetupHistory.V1_0R31.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R31.Setup.Layout
{
    /// <summary>
    /// Format summary
    /// With Application As Multi Layout supported.
    /// </summary>
    public class LayoutDisposition : IEquatable<LayoutDisposition>
    {
        public Int32 LayoutID;
        public String DebugName;

        public LayoutItemDispositionSplit Split;
        public LayoutItemDispositionScan Scan;


        public bool Equals(LayoutDisposition other)
        {
            if (other == null)
            {
                return false;
            }

            // Two dispositions with the same LayoutID are equal even when DebugName, Split or Scan
            // differ, so a set or a dictionary keeps at most one per ID.
            return ReferenceEquals(this, other) || LayoutID == other.LayoutID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LayoutDisposition);
        }

        public override int GetHashCode()
        {
            // Hashing on LayoutID alone matches the ID-only equality above.
            return LayoutID.GetHashCode();
        }
    }
}
