/*
 * Holds three wedge offsets, primary, secondary and tertiary, and counts two offset sets as equal
 * when each pair passes Comparison.AreApproximatelyEqual with a tolerance of 1e-14.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The pairs are checked in declaration order and && stops at the first mismatch;
            // ConventionalWedgeSetup reaches this method through its Offset field.
            return  Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
