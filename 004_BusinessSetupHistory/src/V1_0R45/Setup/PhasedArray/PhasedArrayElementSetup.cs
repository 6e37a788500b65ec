/*
 * Identifies one probe element by a number and two axis indices, with an enabled flag. It has full
 * value semantics: typed and object Equals, a matching hash, and overloaded == and != operators.
 */
namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : System.IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // other == null calls the overloaded operator, which sends null cases to object.Equals
            // and so returns without recursing back here.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return this.Enabled.Equals(other.Enabled)
                   && this.Number.Equals(other.Number)
                   && this.PrimaryIndex.Equals(other.PrimaryIndex)
                   && this.SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayElementSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiply-xor by 397 over all four fields. Example: Enabled true (hash 1), Number
                // 2, indices 0 and 0 give 1 * 397 ^ 2 = 399, then 399 * 397 = 158403, then 158403
                // * 397 = 62885991.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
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
