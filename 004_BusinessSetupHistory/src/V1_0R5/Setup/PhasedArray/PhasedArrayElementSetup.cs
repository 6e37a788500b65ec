/*
 * Identifies one phased-array element by number, primary and secondary index and an enabled flag,
 * with value equality: Equals, a hash built from the same four exactly compared fields, and == and
 * != operators that route to Equals.
 */
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        #region Descriptors
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;
        #endregion

        #region Public methods
        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other ==  null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var clone = obj as PhasedArrayElementSetup;

            return clone != null && Equals(clone);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Fields are folded by multiplying by 397 and XOR-ing, in unchecked arithmetic so
                // that overflow wraps rather than throws. Example: Enabled false (0), Number 3,
                // PrimaryIndex 1 and SecondaryIndex 0 give 3, then 3*397^1 = 1190, then 1190*397^0
                // = 472430.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Casting to object keeps these null checks from calling this operator again. With a
            // null side, the static object.Equals returns true only when both are null.
            if ((object)element1 == null || (object)element2 == null)
                return Equals(element1, element2);

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Same null handling as ==, with the result negated.
            if ((object)element1 == null || (object)element2 == null)
                return !Equals(element1, element2);

            return !element1.Equals(element2);
        }
        #endregion
    }
}
