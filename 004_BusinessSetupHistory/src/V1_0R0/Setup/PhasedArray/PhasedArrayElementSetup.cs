/*
 * Describes one array element by its enabled flag, number and two indices. All four fields are
 * compared exactly, so the class can hash them consistently with Equals. It also overloads == and
 * != so that comparisons go by value and nulls are handled.
 */
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;

        public int Number;

        public int PrimaryIndex;

        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // ReferenceEquals is used here instead of == so that this null check does not go
            // through the overloaded operator below.
            if (ReferenceEquals(other, null)) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return Enabled.Equals(other.Enabled)
                && Number.Equals(other.Number)
                && PrimaryIndex.Equals(other.PrimaryIndex)
                && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for other types. The != test uses the overload below, which
            // returns true for any non-null instance.
            return (obj as PhasedArrayElementSetup) != null && Equals((PhasedArrayElementSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Every field in Equals is mixed in, which works only because none of them uses a
                // tolerance. For example, Enabled true hashes to 1 and Number 2 gives 397^2 = 399.
                // With both indices at 0, this becomes 399*397 = 158403 and then 158403*397 =
                // 62885991. The unchecked block lets the multiplications wrap on overflow.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// With a null on either side, the static object.Equals decides: two nulls are equal and
        /// one null is unequal. Otherwise the typed Equals compares the fields.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                // When either of them is null, the comparison should still return a result
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                // When either of them is null, the comparison should still return a result
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
