/*
 * Identifies one array element by number, primary index and secondary index, with an enabled flag,
 * and gives it full value equality. The typed Equals, the hash code and the == and != operators
 * all use the same four fields. Because == is overloaded here, Equals uses ReferenceEquals for its
 * shortcut, since == would call back into Equals.
 */
using System;

namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;

        public int Number;

        public int PrimaryIndex;

        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return Enabled.Equals(other.Enabled) &&
                    Number.Equals(other.Number) &&
                    PrimaryIndex.Equals(other.PrimaryIndex) &&
                    SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayElementSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field. For Enabled true, Number
                // 2, PrimaryIndex 0 and SecondaryIndex 1, the steps give 1, 399, 158403 and
                // 62885990.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // When either side is null, the static object Equals decides, so two nulls are equal
            // and one null is not.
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
