/*
 * Holds a wedge's primary, secondary and tertiary offsets and compares them by value, each within
 * Comparison.AreApproximatelyEqual's default tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayWedgeOffsetSetup other = obj as PhasedArrayWedgeOffsetSetup;
            // The null check after the cast returns false for null or a foreign type before the
            // typed Equals runs.
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
