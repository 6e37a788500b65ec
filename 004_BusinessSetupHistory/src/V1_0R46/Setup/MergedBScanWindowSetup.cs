/*
 * Stores whether a merged B-scan window is enabled and the first and last context index it spans.
 * All three fields are compared exactly.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    /// <summary>
    /// DataType that represent the setup to build a merged Bscan window.
    /// </summary>
    public sealed class MergedBScanWindowSetup : IEquatable<MergedBScanWindowSetup>
    {
        public bool IsEnabled;

        public int FirstContextIndex;

        public int LastContextIndex;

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
                   other.FirstContextIndex == FirstContextIndex &&
                   other.LastContextIndex == LastContextIndex;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MergedBScanWindowSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, so equal instances always share a hash code. Hashed
            // lookups then rely on Equals for each entry.
            return 0;
        }
    }
}
