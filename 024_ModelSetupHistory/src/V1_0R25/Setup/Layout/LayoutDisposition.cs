/*
 * Holds one layout's root split node and scan node under an ID. Equals and GetHashCode use
 * LayoutID alone and ignore DebugName, Split and Scan. Two layouts with the same ID but different
 * trees therefore compare equal.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R25.Setup.Layout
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
            if (this == other)
            {
                return true;
            }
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
