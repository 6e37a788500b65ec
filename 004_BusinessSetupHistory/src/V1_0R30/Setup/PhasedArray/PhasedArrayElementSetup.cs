/*
 * Identifies one phased-array element by enabled flag, number and two indices. It has value
 * equality, a matching hash, and == and != operators that follow Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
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

            // All four fields must match exactly, with no tolerance, which keeps the hash below
            // consistent with Equals.
            return
                Enabled.Equals(other.Enabled) && 
                Number.Equals(other.Number) && 
                PrimaryIndex.Equals(other.PrimaryIndex) && 
                SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(Object obj)
        {
            var otherPhasedArrayElementSetup = obj as PhasedArrayElementSetup;
            return otherPhasedArrayElementSetup != null && Equals(otherPhasedArrayElementSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines all four fields by multiplying by 397 and XOR-ing. For Enabled true,
                // Number 2 and both indices 0, the steps give 1, 399, 158403 and 62885991.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// If either side is null, static object.Equals decides: two nulls are equal, one null is
        /// not. Otherwise the typed Equals runs. The other == null check inside Equals reaches this
        /// operator and ends in object.Equals without coming back.
        /// </summary>
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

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
