/*
 * Stores three wedge offsets and counts two offset sets as equal when each pair matches within
 * 1E-14.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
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

            // Primary, Secondary and Tertiary are checked in that order, and the first mismatch
            // ends the chain; the tolerance is fixed here instead of taken from
            // BusinessSetup.DoublePrecision.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1E-14) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1E-14) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1E-14);
        }

        public override bool Equals(object other)
        {
            ConventionalWedgeOffsetSetup otherConverted = other as ConventionalWedgeOffsetSetup;
            // A null or non-offset argument is turned into false by the as-cast and null check.
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
