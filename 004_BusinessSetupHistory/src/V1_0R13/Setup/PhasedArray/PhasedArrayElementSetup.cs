using System;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Description of a phased array element.
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the element is enabled or not.
        /// </summary>
        public bool Enabled;


        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        public int Number;

        /// <summary>
        /// Gets or sets the index for the primary axis.
        /// </summary>
        public int PrimaryIndex;

        /// <summary>
        /// Gets or sets the index for the secondary axis.
        /// </summary>
        public int SecondaryIndex;

        /// <summary>
        /// This goes through the overloaded operator ==. For a null operand that operator falls
        /// back to object.Equals rather than back here, so there is no recursion.
        /// </summary>
        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields must match exactly, Enabled included, so a disabled element never
            // equals an enabled one with the same number and indices.
            return Enabled.Equals(other.Enabled) &&
                Number.Equals(other.Number) &&
                PrimaryIndex.Equals(other.PrimaryIndex) &&
                SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayElementSetup otherPhasedArrayElementSetup && Equals(otherPhasedArrayElementSetup);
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

        /// <summary>
        /// With a null on either side this is true only when both are null; otherwise the typed
        /// Equals decides.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        /// <summary>
        /// Exact inverse of operator ==, with the same handling of nulls.
        /// </summary>
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
