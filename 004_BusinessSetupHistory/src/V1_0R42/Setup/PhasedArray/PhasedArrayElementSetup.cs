/*
 * Describes a single phased-array element by its enabled flag, number and primary and secondary
 * indices. Its value equality extends to hashing and to the == and != operators. GetHashCode is
 * built from the same four fields that Equals compares, so equal elements always hash alike.
 */
using System;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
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
            return obj is PhasedArrayElementSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                // Each step multiplies by 397 and XORs in the next field inside unchecked, so
                // overflow wraps instead of throwing. For Enabled true, Number 2 and both indices
                // 0, the hash goes 1, 399, 158403, 62885991.
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // The casts to object force a reference comparison; using == on the parameters
            // directly would call this operator again and never return. The other == null test in
            // Equals passes through here and ends in object.Equals without calling back into
            // Equals.
            if ((object)element1 == null || (object)element2 == null)
            {
                return object.Equals(element1, element2);
            }
            
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null || (object)element2 == null)
            {
                return !object.Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }

        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;
    }
}
