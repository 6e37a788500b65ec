using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    /// <summary>
    /// Represents a phased array element setup
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        /// <summary>
        /// If the element is enabled
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// The element number
        /// </summary>
        public int Number;

        /// <summary>
        /// Connector pin on the probe.
        /// </summary>
        public int PrimaryIndex;

        /// <summary>
        /// Same as <see cref="PrimaryIndex"/>
        /// </summary>
        public int SecondaryIndex;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>To be considered equal to another <see cref="PhasedArrayElementSetup"/>, the two instances must have the same <see cref="Enabled"/>, <see cref="Number"/>, <see cref="PrimaryIndex"/> and <see cref="SecondaryIndex"/>
        /// </remarks>
        public bool Equals(PhasedArrayElementSetup other)
        {
            // The cast routes this comparison through the == operator below. With a null right
            // side, that operator returns false through object.Equals without calling back into
            // this method.
            if (other == (PhasedArrayElementSetup) null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields must match exactly.
            return this.Enabled.Equals(other.Enabled) &&
                    this.Number.Equals(other.Number) &&
                    this.PrimaryIndex.Equals(other.PrimaryIndex) &&
                    this.SecondaryIndex.Equals(other.SecondaryIndex);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var phasedArrayElement = obj as PhasedArrayElementSetup;
            return phasedArrayElement != (PhasedArrayElementSetup) null && this.Equals(phasedArrayElement);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="PhasedArrayElementSetup"/>.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + this.Enabled.GetHashCode();
                hash = hash * 31 + this.Number.GetHashCode();
                hash = hash * 31 + this.PrimaryIndex.GetHashCode();
                hash = hash * 31 + this.SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Operator ==
        /// </summary>
        /// <param name="element1">element 1</param>
        /// <param name="element2">element 2</param>
        /// <returns><p>True if element 1 and element 2 are equals</p>
        /// <p>False otherwise</p>
        /// </returns>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Keep ReferenceEquals here. Writing element1 == null would call this operator again
            // and recurse without end. object.Equals returns true for two nulls and false when
            // only one is null.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }

            // Both operands are non-null here, so the typed Equals runs. Its own null check
            // re-enters this operator only with a null right side, and the branch above handles
            // that.
            return (element1.Equals(element2));
        }

        /// <summary>
        /// Operator !=
        /// </summary>
        /// <param name="element1">element 1</param>
        /// <param name="element2">element 2</param>
        /// <returns><p>True if element 1 and element 2 are differents</p>
        /// <p>False otherwise</p>
        /// </returns>
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // This mirrors operator ==, so != is always its negation, including when either side
            // is null.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return !Equals(element1, element2);
            }

            return (!element1.Equals(element2));
        }
    }
}
