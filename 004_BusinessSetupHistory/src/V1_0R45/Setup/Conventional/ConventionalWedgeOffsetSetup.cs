using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
    /// <summary>
    /// Offset for wedge delay of a conventional probe.
    /// </summary>
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        /// <summary>
        /// Delay offset for primary axis.
        /// </summary>
        public double Primary;

        /// <summary>
        /// Delay offset for secondary axis.
        /// </summary>
        public double Secondary;

        /// <summary>
        /// Delay offset for tertiary axis.
        /// </summary>
        public double Tertiary;

        /// <summary>
        /// Two offsets are equal when all three axis delays match within the tolerance of
        /// Comparison.AreApproximatelyEqual, so tiny floating-point differences do not count as a
        /// change.
        /// </summary>
        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return (false);
            }

            if (ReferenceEquals(this, other))
            {
                return (true);
            }

            return (
                Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary)
                );
        }

        public override bool Equals(object other)
        {
            // A null or an object of another type fails the cast and compares unequal.
            var otherAsTargetType = other as ConventionalWedgeOffsetSetup;
            return otherAsTargetType != null && Equals(otherAsTargetType);
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode());
        }
    }
}
