/*
 * Describes one phased array element by its enabled flag, number, and primary and secondary
 * indexes. It provides value equality, a matching hash, and == and != operators that follow Equals
 * instead of reference identity.
 */
using System;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// class for defining Phased Array element setup
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled = false;

        public int Number = 0;

        public int PrimaryIndex = 0;

        public int SecondaryIndex = 0;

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

            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var objectToCompare = obj as PhasedArrayElementSetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        /// <summary>
        /// Mixes the same four fields that Equals compares, so equal elements always hash alike.
        /// Example: Enabled true (hash 1), Number 2, both indexes 0 gives (1*397) xor 2 = 399, then
        /// 399*397 = 158403, then 158403*397 = 62885991.
        /// </summary>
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
        /// ReferenceEquals is used for the null checks because == on this type would call this
        /// operator again. With a null side, the static object.Equals gives true for two nulls and
        /// false for one; otherwise the typed Equals decides.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        /// <summary>
        /// Mirrors == exactly and negates both of its paths.
        /// </summary>
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return !Equals(element1, element2);
            }

            return (!element1.Equals(element2));
        }
    }
}
