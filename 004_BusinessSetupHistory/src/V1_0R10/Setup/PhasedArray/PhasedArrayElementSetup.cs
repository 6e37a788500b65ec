/*
 * Describes one array element: an enabled flag, its number and two index values, with value
 * equality, a matching hash code and == / != operators. The operators and the typed Equals call
 * each other, so any change to either must keep the null branches from calling back into one
 * another.
 */
using System;

namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // Casting null to this type sends the test through the overloaded == below; its null
            // branch ends in static object.Equals, which never calls back into ==.
            if (other == (PhasedArrayElementSetup)null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayElementSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                // Each step multiplies the running hash by 397 and XORs in the next field. With
                // Enabled true and Number 2, the hash is 1*397 ^ 2 = 399 before the indices are
                // mixed in.
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
            {
                return Equals(element1, element2);
            }
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
            {
                return !Equals(element1, element2);
            }
            return !element1.Equals(element2);
        }
    }
}
