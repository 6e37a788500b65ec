/*
 * Describes one array element by its enabled flag, number and two indices, and gives it value
 * equality: Equals, GetHashCode and the == and != operators all rest on the same four fields.
 */
using System;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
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

        public override bool Equals(Object obj)
        {
            var other = obj as PhasedArrayElementSetup;
            return other != null && Equals(other);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses the same fields as Equals, so equal elements hash alike. For an
                // enabled element numbered 2 with both indices 0, true hashes to 1, (1*397) XOR 2
                // = 399, then 399*397 = 158403 and 158403*397 = 62885991, each XORed with 0.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator == (PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals avoids calling this operator recursively; when at least one side is
            // null, static object.Equals gives true only if both are null.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }
            return element1.Equals(element2);
        }

        /// <summary>
        /// Mirrors == branch for branch, so a != b is always the opposite of a == b.
        /// </summary>
        public static bool operator != (PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return !Equals(element1, element2);
            }
            return !element1.Equals(element2);
        }
    }
}
