/*
 * Holds three wedge offsets, primary, secondary and tertiary, compared as approximately equal
 * values.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.PhasedArray
{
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

            // Comparison.AreApproximatelyEqual is called here without a tolerance argument. The
            // offsets therefore use whatever its two-argument form applies, not the 1e-14 passed
            // everywhere else in these setups.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {

            return obj is PhasedArrayWedgeOffsetSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
