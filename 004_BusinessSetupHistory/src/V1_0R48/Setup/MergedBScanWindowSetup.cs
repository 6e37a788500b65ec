/*
 * Records whether a merged B-scan window is enabled, along with a first and a last context
 * identifier, and compares all three fields exactly.
 */
using System;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public sealed class MergedBScanWindowSetup : IEquatable<MergedBScanWindowSetup>
    {
        #region Members

        public bool IsEnabled;
        public int FirstContextId;
        public int LastContextId;

        #endregion

        #region Public methods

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

        /// <summary>
        /// The class is sealed, so the as-cast alone rules out other types. Any other type becomes
        /// null and compares false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as MergedBScanWindowSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
