using System;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    /// <summary>
    /// One array element. Equality is exact over all four fields.
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        #region Fields

        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayElementSetup is equal to another PhasedArrayElementSetup.
        /// </summary>
        /// <param name="other">The other PhasedArrayElementSetup.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayElementSetup other)
        {
            // This == runs the overloaded operator below, which returns false when other is null
            // without recursing back here.
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Enabled.Equals(other.Enabled) 
                   && Number.Equals(other.Number)
                   && PrimaryIndex.Equals(other.PrimaryIndex)
                   && SecondaryIndex.Equals(other.SecondaryIndex);
        }
        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise,
        ///     <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is PhasedArrayElementSetup element && Equals(element);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        ///     The hash code
        /// </returns>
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

        /// <summary>
        /// Null cases go to static object.Equals, which checks references and nulls itself, so no
        /// member is ever called on null. Two nulls are equal.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
                return Equals(element1, element2);

            return element1.Equals(element2);
        }

        /// <summary>
        /// This mirrors == so the two operators always give opposite answers.
        /// </summary>
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
                return !Equals(element1, element2);

            return !element1.Equals(element2);
        }
        #endregion
    }
}
