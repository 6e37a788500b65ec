/*
 * Holds three wedge offsets, primary, secondary and tertiary, and treats two instances as equal
 * when each pair agrees within 1e-14.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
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

            // Offsets compare position by position, so the same three values in another order,
            // such as 1, 2, 3 against 2, 1, 3, are unequal.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14)
                && Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14)
                && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        /// <summary>
        /// Returns false for null or other types.
        /// </summary>
        public override bool Equals(object other)
        {
            var o = other as ConventionalWedgeOffsetSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
