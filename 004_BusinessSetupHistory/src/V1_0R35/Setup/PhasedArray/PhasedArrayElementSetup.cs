/*
 * Describes one array element by its enabled flag, number, and primary and secondary index.
 * Equality is exact on all four fields, and the type has a hash code built from the same fields
 * plus == and != operators that agree with Equals.
 */
using System;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;

        public int Number;

        public int PrimaryIndex;

        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            // This goes through the == operator below. With other null it falls back to
            // object.Equals(this, null), which returns false without calling back here.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Enabled.Equals(other.Enabled) &&
                Number.Equals(other.Number) &&
                PrimaryIndex.Equals(other.PrimaryIndex) &&
                SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayElementSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                // Each step multiplies the running hash by 397 and XORs in the next field. With
                // Enabled true (hash 1) and Number 2, this step gives 397 ^ 2 = 399.
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // When either side is null, object.Equals gives true for two nulls and false for one,
            // so the typed Equals is never called on null.
            if (element1 is null || element2 is null)
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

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
