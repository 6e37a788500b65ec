namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    using System;

    /// <summary>
    /// Class describing a phased array element setup
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        /// <summary>
        /// Defines if the element is enabled
        /// </summary>
        public bool Enabled;

        /// <summary>
        ///  Element number
        /// </summary>
        public int Number;

        /// <summary>
        /// Primary axis index
        /// </summary>
        public int PrimaryIndex;

        /// <summary>
        /// Secondary axis index
        /// </summary>
        public int SecondaryIndex;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public bool Equals(PhasedArrayElementSetup other)
        {
            // The cast makes this call the overloaded == below. That operator tests for null
            // without calling back into this method, so the check cannot recurse.
            if (other == (PhasedArrayElementSetup)null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields must match exactly.
            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            var otherElement = obj as PhasedArrayElementSetup;
            // This goes through the overloaded != operator; a null or non-element argument gives
            // false.
            return otherElement != (PhasedArrayElementSetup)null && Equals(otherElement);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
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
        /// Operator ==
        /// </summary>
        /// <param name="element1">element 1</param>
        /// <param name="element2">element 2</param>
        /// <returns>equality</returns>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals avoids invoking this operator again. When at least one side is null,
            // the static object.Equals returns true only if both are null, without calling the
            // instance Equals.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                // When element1 is null, it implies either element2 is not null, or both are null.
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        /// <summary>
        /// Operator !=
        /// </summary>
        /// <param name="element1">element 1</param>
        /// <param name="element2">element 2</param>
        /// <returns>In-equality</returns>
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                // When element1 is null, it implies either element2 is not null, or both are null.
                return !Equals(element1, element2);
            }

            // This is the negation of ==, with the same null handling.
            return !element1.Equals(element2);
        }
    }
}
