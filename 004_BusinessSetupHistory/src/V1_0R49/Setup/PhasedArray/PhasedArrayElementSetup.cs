/*
 * Describes a single transducer element: whether it is enabled, its number, and its primary and
 * secondary indices. It provides value equality, a matching hash and equality operators.
 * PhasedArrayTransducerSetup compares its Elements lists in order through these Equals methods.
 */
using System;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        #region Equality Members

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

            // All four fields must match exactly; none is floating point, so no tolerance is
            // involved.
            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayElementSetup otherPhasedArrayProbeSetup = obj as PhasedArrayElementSetup;
            return otherPhasedArrayProbeSetup != null && Equals(otherPhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap around instead of throwing when overflow
            // checking is enabled for the build.
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field, so field order matters.
                // With Enabled false (hash 0), Number 1 and PrimaryIndex 2, the running value goes
                // 0, 1, 399; swapping the two values gives 0, 2, 795.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        #endregion

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // When either side is null, object.Equals returns true only if both are null, so the
            // typed Equals is never called on a null reference.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return object.Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                // Mirrors the equality operator, so two nulls are not unequal and one null is
                // always unequal.
                return !object.Equals(element1, element2);
            }

            return !(element1.Equals(element2));
        }
    }
}
