/*
 * Describes one phased array element by its enabled flag, its number and its primary and secondary
 * indexes. It gives full value semantics: Equals, a hash built from the same four fields, and ==
 * and != operators that follow Equals.
 */
using System;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
    [Serializable]
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // other == null calls the overloaded == below, which sends the null case to
            // object.Equals, so this check does not recurse back into this method.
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

        public override bool Equals(object obj)
        {
            var otherSetup = obj as PhasedArrayElementSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        /// <summary>
        /// Hashes the same four fields that Equals compares, so equal elements hash alike. With
        /// Enabled true, whose hash is 1, and Number 2, the first steps give 1 and then 397 ^ 2 =
        /// 399; unchecked lets the later multiplies wrap.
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
        /// When either side is null, object.Equals decides: two nulls are equal and a single null
        /// is not. Otherwise the typed Equals compares the fields.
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
        /// Mirrors == with the result negated, including the null cases.
        /// </summary>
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
