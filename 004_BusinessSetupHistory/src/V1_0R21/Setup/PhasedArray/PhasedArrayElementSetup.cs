/*
 * Represents one transducer element by its enabled flag, number, and primary and secondary index,
 * with full value semantics. Equality, the hash and the == and != operators all go through the
 * same four fields, so equal elements also hash alike and can serve as dictionary keys.
 */
using System;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex; 

        #region IEquatable<PhasedArrayElementSetup> implementation
        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex)
                && SecondaryIndex.Equals(other.SecondaryIndex);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object obj)
        {
            var otherAsPhasedArrayElementSetup = obj as PhasedArrayElementSetup;
            return otherAsPhasedArrayElementSetup != null && this.Equals(otherAsPhasedArrayElementSetup);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in with a multiply by 397 and an XOR, inside unchecked so
                // that overflow wraps instead of throwing. For example, Enabled false (hash 0) and
                // Number 3 give (0*397)^3 = 3 after the second step.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region Operators implementation
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Casting to object keeps this check from calling the operator itself. When either
            // side is null, static object.Equals returns true only if both are null.
            if ((object)element1 == null || (object)element2 == null)
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }
        /// <summary>
        /// Mirrors == case by case, so the two operators always return opposite results.
        /// </summary>
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null || (object)element2 == null)
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
        #endregion
    }
}
