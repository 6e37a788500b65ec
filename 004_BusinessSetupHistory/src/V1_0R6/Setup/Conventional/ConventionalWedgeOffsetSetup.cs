/*
 * Holds a conventional wedge's three offsets and compares them one by one within the tolerance of
 * Comparison.AreApproximatelyEqual. ConventionalWedgeSetup relies on this comparison for its
 * Offset field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;

        public double Secondary;

        public double Tertiary;

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three offsets must match. The first mismatch ends the comparison, so later
            // offsets are not checked.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object other)
        {
            var conventionalWedgeOffsetSetup = other as ConventionalWedgeOffsetSetup;

            return conventionalWedgeOffsetSetup != null && Equals(conventionalWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
