/*
 * Holds one phased array element's enabled flag, number and two indices, with value equality, a
 * matching hash and == and != operators built on that equality.
 */
namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : System.IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // Here == is the overloaded operator; its null branch returns false for this non-null
            // instance.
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
            var other = obj as PhasedArrayElementSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // All four fields are compared exactly in Equals, so hashing each keeps equal
                // elements hashing alike; true, 2, 0, 0 gives 1, then 399, then 158403, then
                // 62885991.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Casting to object compares references, which avoids calling this operator again;
            // with one side null, object.Equals returns true only when both are null.
            if (((object)element1 == null) || ((object)element2 == null))
            {
                return object.Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (((object)element1 == null) || ((object)element2 == null))
            {
                return !object.Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
