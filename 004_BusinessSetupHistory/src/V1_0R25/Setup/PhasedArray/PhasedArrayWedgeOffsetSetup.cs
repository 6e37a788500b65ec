/*
 * Holds three wedge offsets and treats two offsets as equal when each pair of values is
 * approximately equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;

        public double Secondary;

        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // No tolerance is passed here, so the two-argument overload of Comparison decides
            // closeness, not the 1e-14 the other setups pass.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj) => Equals(obj as PhasedArrayWedgeOffsetSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
