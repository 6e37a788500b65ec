using System;
using ModelSetupHistory.V1_0R1.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R1.Setup.Layout
{
    /// <summary>
    /// Describes an element for a list of scan per group.
    /// </summary>
    public class LayoutDisposition : IEquatable<LayoutDisposition>
    {
        /// <summary>Gets or sets the id of a group layout containing a list of data to displayed.</summary>
        public int LayoutID;

        /// <summary>Gets or sets a debuggable presentation of the item.</summary>
        public string DebugName;

        public LayoutItemDispositionSplit Split;

        public LayoutItemDispositionScan Scan;

        #region Equality members

        /// <summary>
        /// Equality is by LayoutID only. DebugName, Split and Scan are ignored, so two dispositions
        /// with the same id but different trees compare equal. Null is never equal.
        /// </summary>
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

        #endregion
    }
}
