using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    /// <summary>
    /// One phased array element: whether it is enabled, its number, and its position on the primary
    /// and secondary axes.
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        #region Fields

        /// <summary>
        ///     Element signal enabled.
        /// </summary>
        public bool Enabled;

        /// <summary>
        ///     Element number.
        /// </summary>
        public int Number;

        /// <summary>
        ///     Position on the primary axis, the indice of element on the
        ///     primary axis, starting at zero till probeElementQuantity - 1.
        /// </summary>
        public int PrimaryIndex;

        /// <summary>
        ///     Position on the secondary axis, the indice of element on the
        ///     secondary axis, starting at zero till probeElementQuantity - 1.
        /// </summary>
        public int SecondaryIndex;

        #endregion

        #region Equatable

        public bool Equals(PhasedArrayElementSetup other)
        {
            // The overloaded == handles a null operand through object.Equals. This makes it a null
            // check that does not recurse back into this method.
            if (other == default(PhasedArrayElementSetup))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields are compared exactly.
            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayElementSetup;
            // != with a null operand takes the object.Equals path, so a null or non-element obj
            // gives false.
            return other != default(PhasedArrayElementSetup) && Equals(other);
        }

        //When overriding Equals(), have to override GetHashCode()
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        //When overloading ==, have to override Equals() and GetHashCode()
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Casting to object makes these null tests reference comparisons that do not re-enter
            // this operator.
            if ((object) element1 == null || (object) element2 == null)
            {
                // Static object.Equals returns true when both operands are null and false when
                // only one is.
                return Equals(element1, element2);
            }

            // Both operands are non-null here, so the element values are compared.
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object) element1 == null || (object) element2 == null)
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }        

        #endregion
    }
}
