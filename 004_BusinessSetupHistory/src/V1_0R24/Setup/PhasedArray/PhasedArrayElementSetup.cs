/*
 * Describes one element of a phased array: an enabled flag, a number, and primary and secondary
 * indices. It gives value equality all the way through: Equals, a hash built from all four fields,
 * and == and != operators that route to Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;

        public int PrimaryIndex;
        public int SecondaryIndex;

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
            var asPhasedArrayElement = obj as PhasedArrayElementSetup;
            return asPhasedArrayElement != null && Equals(asPhasedArrayElement);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Every field that Equals compares feeds the hash, multiplied by 397 with
                // wraparound. Example: Enabled true (hash 1), Number 2 and both indices 0 give 1,
                // then 399, then 158403, then 62885991.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals keeps this operator from calling itself. When a side is null, the
            // static object.Equals returns true only when both sides are null.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Mirrors ==, so != is always the exact negation of ==.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
