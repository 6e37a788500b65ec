/*
 * Holds whether a merged B-scan window is enabled and the range of context IDs it spans, with
 * exact field-by-field equality.
 */
using System;

namespace Minoza.BusinessCore.Setup
{
    public sealed class MergedBScanWindowSetup : IEquatable<MergedBScanWindowSetup>
    {
        #region Internal Variables
        public bool IsEnabled;
        public int FirstContextId;
        public int LastContextId;

        #endregion

        #region IEquatable<MergedBScanWindowSetup> methods

        public bool Equals(MergedBScanWindowSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            return other.IsEnabled == IsEnabled &&
                   other.FirstContextId == FirstContextId &&
                   other.LastContextId == LastContextId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MergedBScanWindowSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash means equal instances always hash alike, and as a result every
            // instance lands in the same hash bucket.
            return 0;
        }

        #endregion
    }
}
