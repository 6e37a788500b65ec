/*
 * Describes one array element: enabled flag, number, and primary and secondary indices. Equals
 * compares all four exactly, and GetHashCode folds the same four into one value. The == and !=
 * operators are overloaded to give value comparison with null handling.
 */
using System;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // This == resolves to the overloaded operator, which checks for null through object
            // casts before calling Equals, so it does not recurse.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (Enabled.Equals(other.Enabled) &&
                    Number.Equals(other.Number) &&
                    PrimaryIndex.Equals(other.PrimaryIndex) &&
                    SecondaryIndex.Equals(other.SecondaryIndex));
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
				// The hash uses the same four fields as Equals. For example, Enabled true (1),
				// Number 2 and both indices 0 give 1, then (1*397)^2 = 399, then 399*397 = 158403,
				// then 62885991. unchecked lets the products wrap on overflow.
				int hash = Enabled.GetHashCode();
				hash = (hash * 397) ^ Number.GetHashCode();
				hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
				hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
				return hash;
			}
		}

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // If the first element is null, then return whether they're both null.
            if ((object)element1 == null)
            {
                return Object.Equals(element1, element2);
            }

            // If the second element is null, then return whether they're both null.
            if ((object)element2 == null)
            {
                return Object.Equals(element1, element2);
            }

            // By the process of elimination, neither one is null. Compare the fields.
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null)
            {
                return !Object.Equals(element1, element2);
            }

            if ((object)element2 == null)
            {
                return !Object.Equals(element1, element2);
            }

            // Both arguments are non-null here, so negating == gives the negated field comparison.
            return !(element1 == element2);
        }
    }
}
