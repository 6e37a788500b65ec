/*
 * Describes one phased-array element by enabled flag, number and primary and secondary indices,
 * with exact value equality, a hash built from the same fields, and == and != operators that use
 * that equality.
 */
using System;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // ReferenceEquals is used because == is overloaded below, so this check does not go
            // through that operator.
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Enabled.Equals(other.Enabled) 
                   && Number.Equals(other.Number) 
                   && PrimaryIndex.Equals(other.PrimaryIndex) 
                   && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayElementSetup other = obj as PhasedArrayElementSetup;
            return (!ReferenceEquals(other, null)) && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Every compared field feeds the hash, so equal elements hash equal. Example:
                // Enabled true (hash 1) and Number 3 give 1 * 397 ^ 3 = 398 before the indices are
                // mixed in.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // If either side is null, object.Equals gives true only when both are null; otherwise
            // the typed Equals compares fields.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
