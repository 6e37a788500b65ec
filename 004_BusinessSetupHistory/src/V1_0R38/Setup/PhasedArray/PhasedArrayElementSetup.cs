/*
 * Identifies one phased-array element by number and two indices, with an enabled flag, and gives
 * it full value semantics. Equality is exact over all four fields, the hash is built from the same
 * fields, and the == and != operators follow Equals rather than reference identity.
 */
using System;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public Boolean Enabled;
        public Int32 Number;
        public Int32 PrimaryIndex;
        public Int32 SecondaryIndex;

        public Boolean Equals(PhasedArrayElementSetup other)
        {
            // other == null calls the overloaded operator. With a null operand that operator falls
            // back to static Object.Equals, so this check does not recurse into this method.
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Enabled.Equals(other.Enabled) &&
                    Number.Equals(other.Number) &&
                    PrimaryIndex.Equals(other.PrimaryIndex) &&
                    SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override Boolean Equals(Object obj)
        {
            var other = obj as PhasedArrayElementSetup;
            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // Example: Enabled true (hash 1), Number 2 and indices 0 and 0 give 1, then
                // 1*397^2 = 399, then 399*397 = 158403, then 158403*397 = 62885991.
                Int32 hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static Boolean operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals avoids re-entering this operator. With a null operand, static
            // Object.Equals returns true only when both operands are null.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
                return Equals(element1, element2);

            return element1.Equals(element2);
        }

        public static Boolean operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
                return !Equals(element1, element2);

            return !element1.Equals(element2);
        }
    }
}
