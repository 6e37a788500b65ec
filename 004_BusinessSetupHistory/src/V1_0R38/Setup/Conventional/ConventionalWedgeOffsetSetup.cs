/*
 * Holds three offset values of a wedge and defines equality over them. Each pair of values must
 * pass Comparison.AreApproximatelyEqual with a tolerance of 1e-14, and the object overload sends
 * only instances of this type into that same check.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R38.Setup.Conventional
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

            // All three offsets must pass. Because && stops at the first pair that fails,
            // Secondary and Tertiary are not checked once Primary differs.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        public override bool Equals(object other)
        {
            var otherConventionalWedgeOffsetSetup = other as ConventionalWedgeOffsetSetup;
            return otherConventionalWedgeOffsetSetup != null && Equals(otherConventionalWedgeOffsetSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
