/*
 * Describes one phased-array element by its enabled flag, number, and primary and secondary index,
 * with value equality over all four fields. The hash code mixes the same four fields, so equal
 * elements hash alike and can serve as dictionary keys. The == and != operators route to the same
 * comparison, so an operator check and Equals always agree.
 */
using System;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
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

            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var otherCompare = obj as PhasedArrayElementSetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field, inside unchecked so
                // overflow wraps. For Enabled true (hash 1) and Number 3, the second step gives
                // 397 ^ 3 = 398.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        #region Element1 = Element2

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // The object casts make the null test use reference comparison instead of calling this
            // operator again. With a null side, static Equals returns true only when both sides
            // are null.
            if ((object) element1 == null || (object) element2 == null)
                return Equals(element1, element2);

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Same null handling as ==, with the result negated.
            if ((object) element1 == null || (object) element2 == null)
                return !Equals(element1, element2);

            return !element1.Equals(element2);
        }

        #endregion Element1 = Element2
    }
}
