/*
 * Describes one probe element by an enabled flag, a number and two indices, with typed and object
 * Equals, a field-based hash and matching == and != operators. The hash is built from the same
 * four fields Equals compares, so equal elements always share a hash code.
 */
using System;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        #region Public members

        public bool Enabled;
        public Int32 Number;
        public Int32 PrimaryIndex;
        public Int32 SecondaryIndex;

        #endregion

        #region Equality members
        public bool Equals(PhasedArrayElementSetup other)
        {
            // This goes through the overloaded == below. With a null right operand that operator
            // takes its object.Equals branch, so it does not call back into this method.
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
            PhasedArrayElementSetup setup = obj as PhasedArrayElementSetup;
            return (!ReferenceEquals(setup, null) && this.Equals(setup));
        }

        public override int GetHashCode()
        {
            // Each field is mixed in by multiplying by 397 and XOR-ing, and unchecked lets the
            // products wrap. With Enabled true (hash 1), Number 2, PrimaryIndex 3 and
            // SecondaryIndex 0: 397^2 = 399, 399*397 = 158403, ^3 = 158400, and 158400*397 =
            // 62884800.
            unchecked
            {
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region Operators

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Casting to object compares references, which keeps the operator from calling itself.
            if ((object)element1 == null || (object)element2 == null)
                return Equals(element1, element2); // true if both null

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null || (object)element2 == null)
                return !Equals(element1, element2);  // false if both null

            return !element1.Equals(element2);
        }
        #endregion
    }
}
