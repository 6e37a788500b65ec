/*
 * Holds the three offsets of a conventional wedge and compares Primary, Secondary and Tertiary in
 * that order through the AreApproximatelyEqual extension, stopping at the first that differs.
 * ConventionalWedgeSetup calls this for its Offset field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;

        public double Secondary;

        public double Tertiary;

        /// <summary>
        /// Null yields false and the same instance yields true before any offset is read.
        /// </summary>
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

            // Uses an explicit 1e-14 tolerance, unlike PhasedArrayWedgeOffsetSetup, which relies
            // on the default.
            return Primary.AreApproximatelyEqual(other.Primary, 1e-14)
                   && Secondary.AreApproximatelyEqual(other.Secondary, 1e-14)
                   && Tertiary.AreApproximatelyEqual(other.Tertiary, 1e-14);
        }

        public override bool Equals(object other)
        {
            // Null or another type fails the pattern match and yields false.
            return other is ConventionalWedgeOffsetSetup wedgeOffsetSetup && Equals(wedgeOffsetSetup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
