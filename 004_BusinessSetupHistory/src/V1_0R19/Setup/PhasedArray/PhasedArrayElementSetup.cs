/*
 * Identifies one array element by an enabled flag, a number, and primary and secondary indices,
 * all compared exactly. The hash combines the same four fields, so it agrees with Equals, and ==
 * and != apply the same value equality.
 */
using System;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;
        
        public bool Equals(PhasedArrayElementSetup other)
        {
            // other == null calls the overloaded operator here, which sees a null operand and
            // returns through object.Equals without coming back into this method.
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            return this.Enabled.Equals(other.Enabled)
                   && this.Number.Equals(other.Number)
                   && this.PrimaryIndex.Equals(other.PrimaryIndex)
                   && this.SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var element = obj as PhasedArrayElementSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // With Enabled true, Number 2 and both indices 0, the hash is 1, then 1*397^2 =
                // 399, then 399*397 = 158403, then 158403*397 = 62885991. unchecked lets larger
                // products wrap instead of throwing.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Casting to object forces a reference comparison with null, so the operator does not
            // call itself; both null gives true, one null gives false.
            if( (object)element1 == null || (object)element2 == null )
                return object.Equals(element1, element2);
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if( (object)element1 == null || (object)element2 == null )
                return !object.Equals(element1, element2);
            return !element1.Equals(element2);
        }
    }
}
