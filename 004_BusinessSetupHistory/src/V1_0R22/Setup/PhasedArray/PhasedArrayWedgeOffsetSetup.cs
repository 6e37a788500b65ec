using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
{
    /// <summary>
    /// Holds three phased-array wedge offsets. Two sets are equal when each pair passes
    /// AreApproximatelyEqual.
    /// </summary>
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;

        public double Secondary;

        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // No tolerance is passed here, so the comparison uses AreApproximatelyEqual's own
            // default rather than the 1e-14 used by the conventional wedge offset.
            return Primary.AreApproximatelyEqual(other.Primary)
                   && Secondary.AreApproximatelyEqual(other.Secondary)
                   && Tertiary.AreApproximatelyEqual(other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayWedgeOffsetSetup other && Equals(other);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
