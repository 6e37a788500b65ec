/*
 * Holds three wedge offsets (primary, secondary, tertiary). Two offsets are equal when each pair
 * agrees within a 1e-14 tolerance through BaseUtil's Comparison helper.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three must pass; the first failing comparison ends the check. A difference of
            // 1e-3 in Tertiary alone makes the offsets unequal.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) && Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        public override bool Equals(object other)
        {
            ConventionalWedgeOffsetSetup offset;
            offset = other as ConventionalWedgeOffsetSetup;
            return offset != null && Equals(offset);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
