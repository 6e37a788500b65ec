using System;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    /// <summary>
    /// Details for a phased array element (primary and secondary index, element number, inhibition state)
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex; // index of the element in the primary axis
        public int SecondaryIndex; // Index of the element in the secondary axis (need to be spanned by all elements inserted at the same time)

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields are compared exactly, with no tolerance, since they are bool and
            // int.
            return Enabled.Equals(other.Enabled)
                && Number.Equals(other.Number)
                && PrimaryIndex.Equals(other.PrimaryIndex)
                && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return (obj is PhasedArrayElementSetup element) && Equals(element);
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
        /// The operands are tested with "is null" rather than ==, because == here would call this
        /// operator again and recurse.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
            {
                // With at least one operand null, object.Equals returns true only when both are
                // null.
                return Equals(element1, element2);
            }
            return element1.Equals(element2);
        }
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (element1 is null || element2 is null)
            {
                // This mirrors ==, so != is always its exact negation, null cases included.
                return !Equals(element1, element2);
            }
            return !element1.Equals(element2);
        }
    }
}
