/*
 * Holds a conventional wedge's primary, secondary and tertiary offsets, and treats two offset sets
 * as equal when all three match within 1e-14.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using System;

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

            // One tolerance serves all three axes. A mismatch on Primary ends the check before
            // Secondary and Tertiary are read.
            const double tolerance = 0.00000000000001;

            return Comparison.AreApproximatelyEqual(this.Primary, other.Primary, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary, tolerance);
        }

        public override bool Equals(object other)
        {
            // Null or another type fails the pattern test and returns false.
            return other is ConventionalWedgeOffsetSetup wedgeOffset && this.Equals(wedgeOffset);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
