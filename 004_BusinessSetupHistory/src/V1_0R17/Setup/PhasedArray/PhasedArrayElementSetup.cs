using System;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
{
    /// <summary>
    /// Every field is a bool or an int, so all are compared exactly with no tolerance.
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        #region Public Properties

        public bool Enabled; // refActive
        public int Number; // number
        public int PrimaryIndex; // nTH
        public int SecondaryIndex; // nCS

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Checks if this element is equal to the passed element.
        /// </summary>
        /// <param name="other">Element to compare.</param>
        /// <returns>True if this element is equal to the passed element.</returns>
        public bool Equals(PhasedArrayElementSetup other)
        {
            // Because the operator is overloaded, this calls operator ==. The right side is null,
            // so it takes the object.Equals branch and does not recurse.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayElementSetup;
            return other != null && Equals(other);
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
        /// Verifies if the two elements are equal.
        /// </summary>
        /// <param name="element1">First element.</param>
        /// <param name="element2">Second element.</param>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals avoids calling this operator again. Two nulls are equal and a single
            // null is unequal, so element1.Equals is never reached with a null receiver.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null)) return Equals(element1, element2);
            return element1.Equals(element2);
        }

        /// <summary>
        /// Verifies if the two elements are different.
        /// </summary>
        /// <param name="element1">First element.</param>
        /// <param name="element2">Second element.</param>
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Mirrors operator == so the two always give opposite results.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null)) return !Equals(element1, element2);
            return !element1.Equals(element2);
        }

        #endregion Public Methods
    }
}
