using System;

namespace BusinessSetupHistory.V1_0R50.Setup.PhasedArray
{
    /// <summary>
    /// Saved state of one element. Every field is compared exactly.
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PhasedArrayElementSetup"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled;

        /// <summary>
        /// Gets or sets the number of the element.
        /// </summary>
        /// <value>
        /// The number of the element.
        /// </value>
        public int Number;

        /// <summary>
        /// Gets or sets the index of the primary.
        /// </summary>
        /// <value>
        /// The index of the primary.
        /// </value>
        public int PrimaryIndex;

        /// <summary>
        /// Gets or sets the index of the secondary.
        /// </summary>
        /// <value>
        /// The index of the secondary.
        /// </value>
        public int SecondaryIndex;

        /// <summary>
        /// Check two equality from object
        /// </summary>
        public bool Equals(PhasedArrayElementSetup other)
        {
            // This null check goes through the overloaded operator. For a null argument that
            // operator ends in reference checks and never calls back into this method.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Enabled.Equals(other.Enabled)
                   && Number.Equals(other.Number)
                   && PrimaryIndex.Equals(other.PrimaryIndex)
                   && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        /// <summary>
        /// Check two equality from object
        /// </summary>
        public override bool Equals(object obj)
        {
            var value = obj as PhasedArrayElementSetup;
            return value != null && this.Equals(value);
        }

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

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals is used instead of == so the check does not recurse into this
            // operator. With a null operand, static Equals returns true only when both operands
            // are null.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }

            // Both operands are non-null here, so the instance Equals runs directly.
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
