/*
 * Equality for three wedge offsets. The typed Equals rejects null, accepts the same instance, then
 * checks Primary, Secondary and Tertiary in that order with Comparison.AreApproximatelyEqual,
 * stopping at the first that fails. The object overload reaches it through a type pattern.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.Conventional
{
    /// <summary>
    /// Three offsets of a conventional wedge.
    /// </summary>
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

            // All three offsets must match within 1e-14.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14)
                    && Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14)
                    && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        public override bool Equals(object other)
        {
            // Null and other types return false.
            return (other is ConventionalWedgeOffsetSetup wedgeOffsetSetup) && Equals(wedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, so it ignores the three offsets.
            return base.GetHashCode();
        }
    }
}
