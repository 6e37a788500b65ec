/*
 * Names a layout by ID and holds its split tree and scan node. Equality and hashing look only at
 * LayoutID.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
{
    using System;

    using Layout.NodeDefinitions;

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

            // DebugName, Split and Scan are ignored, so two dispositions with the same ID but
            // different trees compare equal and hash alike.
            return this.LayoutID == other.LayoutID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LayoutDisposition);
        }

        public override int GetHashCode()
        {
            return this.LayoutID.GetHashCode();
        }
    }
}
