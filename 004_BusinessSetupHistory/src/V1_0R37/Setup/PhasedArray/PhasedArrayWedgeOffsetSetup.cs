/*
 * Holds a phased array wedge's three offsets and treats two as equal when each pair agrees under
 * Comparison.AreApproximatelyEqual's default tolerance.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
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

            // No tolerance is passed here, unlike the conventional wedge offset, which passes
            // 1e-14, so the two offset types may accept different differences as equal.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayWedgeOffsetSetup;
            // Null or other types give false.
            return other != null && Equals(other);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
