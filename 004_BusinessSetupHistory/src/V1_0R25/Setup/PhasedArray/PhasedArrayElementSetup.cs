using System;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Phased array element setup
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        /// <summary>
        /// Indicates whether an element is activated or not
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Physical number of the element on the probe
        /// </summary>
        public int Number;

        /// <summary>
        /// Position on the primary axis (x axis)
        /// </summary>
        public int PrimaryIndex;

        /// <summary>
        /// Position on the secondary axis (z axis)
        /// </summary>
        public int SecondaryIndex;

        /// <summary>
        /// All four fields are integers or flags and must match exactly.
        /// </summary>
        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Enabled.Equals(other.Enabled)
                   && Number.Equals(other.Number)
                   && PrimaryIndex.Equals(other.PrimaryIndex)
                   && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj) => Equals(obj as PhasedArrayElementSetup);

        public override int GetHashCode() => unchecked(((Enabled.GetHashCode() * 397 ^ Number.GetHashCode()) * 397 ^ PrimaryIndex.GetHashCode()) * 397 ^ SecondaryIndex.GetHashCode());

        /// <summary>
        /// Because == is overloaded, the null checks use ReferenceEquals. Writing element1 == null
        /// here would call this operator again without end.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // With at least one null side, the result is true only when both are null.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
                return Equals(element1, element2);

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Mirrors ==, so != is always its exact negation, null cases included.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
                return !Equals(element1, element2);

            return !element1.Equals(element2);
        }
    }
}
