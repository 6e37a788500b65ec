/*
 * Describes one element of an array by an enabled flag, a number and two indices, and gives it
 * full value semantics: typed Equals, a hash built from all four fields, and == and != that
 * compare content instead of references.
 */
using System;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == (PhasedArrayElementSetup)null)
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

        public override bool Equals(object obj) => obj is PhasedArrayElementSetup otherSetup && Equals(otherSetup);
        /// <summary>
        /// Each step multiplies by 397 and XORs in the next field: Enabled true (hash 1), Number 2
        /// and both indices 0 give 397 ^ 2 = 399, then 158403, then 62885991.
        /// </summary>
        public override int GetHashCode() => unchecked(((Enabled.GetHashCode() * 397 ^ Number.GetHashCode()) * 397 ^ PrimaryIndex.GetHashCode()) * 397 ^ SecondaryIndex.GetHashCode());

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // The casts to object keep these null checks from calling this operator again; with a
            // null side the static object.Equals is true only when both are null.
            if ((object)element1 == null || (object)element2 == null)
            {
                return Equals(element1, element2);
            }
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null || (object)element2 == null)
            {
                return !Equals(element1, element2);
            }
            return !element1.Equals(element2);
        }
    }
}
