/*
 * Describes one phased array element by an enabled flag, a number and two indices, and gives it
 * full value semantics. Equals, GetHashCode and the == and != operators all use the same four
 * fields exactly.
 */
using System;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;

        public int Number;

        public int PrimaryIndex;

        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var setup = obj as PhasedArrayElementSetup;
            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: true hashes to 1 and an int hashes to itself, so Enabled true, Number 2
                // and both indices 0 give 397 ^ 2 = 399, then 158403, then 62885991. unchecked
                // lets the multiplications wrap instead of throwing.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals tests for null because element1 == null would call this operator
            // again and recurse. With a null side, the static object.Equals is true only if both
            // are null.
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
