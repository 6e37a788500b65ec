/*
 * Describes one probe element by its enabled flag, number, primary index and secondary index.
 * Equality compares these fields exactly, the hash code is built from them, and the == and !=
 * operators route through the same comparison.
 */
using System;

namespace BusinessSetupHistory.V1_0R23.Setup.PhasedArray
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

            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayElementSetup element && Equals(element);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the fields by multiplying by 397 and XOR-ing in the next field. For
                // Enabled true and Number 2, the hash starts at 1 and becomes 397 ^ 2 = 399 before
                // the indices are folded in.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // With a null on either side the static object.Equals decides, so two nulls are equal
            // and one null is not, and Equals is never called on a null reference.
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
