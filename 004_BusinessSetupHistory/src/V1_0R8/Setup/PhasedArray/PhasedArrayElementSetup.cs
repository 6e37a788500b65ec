/*
 * Describes one phased-array element (its enabled flag, number and primary and secondary indices)
 * with value equality over all four fields. GetHashCode hashes the same fields Equals compares,
 * and == and != follow Equals, so two separate instances with equal fields compare equal with ==.
 */
using System;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray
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
            var setup = obj as PhasedArrayElementSetup;
            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in by multiplying by 397 and XOR-ing, inside unchecked so
                // overflow wraps instead of throwing. Example: Enabled false, Number 1 and both
                // indices 0 give 0, then 1, then 397, then 157609.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // The casts to object make these plain reference tests; without them this check would
            // call the operator again and recurse. When either side is null, the static
            // object.Equals returns true only if both are null.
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
                // Same null handling as ==, negated, so != gives the opposite of == for every
                // pair.
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
