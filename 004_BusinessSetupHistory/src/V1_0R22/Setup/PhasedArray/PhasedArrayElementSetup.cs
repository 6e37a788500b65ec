/*
 * Identifies one probe element by its number, its two indexes and an enabled flag. Equality is
 * exact, the hash matches it, and the == and != operators compare by value instead of by
 * reference.
 */
using System;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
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

            return
                Enabled.Equals(other.Enabled) &&
                Number.Equals(other.Number) &&
                PrimaryIndex.Equals(other.PrimaryIndex) &&
                SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayElementSetup castOther = obj as PhasedArrayElementSetup;
            return castOther != null && Equals(castOther);
        }

        /// <summary>
        /// Combines the four fields with multiply-by-397 and XOR steps. For Enabled true, Number 2,
        /// PrimaryIndex 0 and SecondaryIndex 1 it gives ((1*397^2)*397^0)*397^1 = 62885990, and
        /// unchecked lets the products wrap.
        /// </summary>
        public override int GetHashCode()
        { return unchecked(((Enabled.GetHashCode() * 397 ^ Number.GetHashCode()) * 397 ^ PrimaryIndex.GetHashCode()) * 397 ^ SecondaryIndex.GetHashCode()); }

        /// <summary>
        /// Two nulls are equal and a single null is unequal; only when both are set does the value
        /// comparison run. This is also why the null test inside Equals does not recurse back into
        /// Equals.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            { return ReferenceEquals(element1, element2); }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            { return !ReferenceEquals(element1, element2); }

            return !element1.Equals(element2);
        }
    }
}
