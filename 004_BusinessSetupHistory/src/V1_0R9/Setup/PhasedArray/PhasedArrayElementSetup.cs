/*
 * Identifies one array element by a number and two indices plus an enabled flag. It has exact
 * value equality, a hash code built from every field, and == and != operators that use the same
 * equality. Since no field is a double, the hash can combine all four fields.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.PhasedArray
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
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayElementSetup && Equals((PhasedArrayElementSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                // Multiplying by 397 before each XOR makes the result depend on field order. For
                // example, with Enabled true the hash starts at 1, and Number 2 gives 1*397 ^ 2 =
                // 399.
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// The other == null checks in Equals go through this operator. It uses is null for its own
        /// checks, so it never calls itself.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // With a null side, object.Equals gives true only when both are null, so Equals is
            // never called on a null reference.
            if (element1 is null || element2 is null)
                return object.Equals(element1, element2);
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
                return !object.Equals(element1, element2);
            return !element1.Equals(element2);
        }
    }
}
