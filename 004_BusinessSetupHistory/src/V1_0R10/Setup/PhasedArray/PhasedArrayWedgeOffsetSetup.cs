/*
 * Holds three phased-array wedge offsets and counts two sets as equal when each pair passes
 * Comparison.AreApproximatelyEqual.
 */
namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
{
    using System;

    using BaseUtil.Net.Math;

    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;
            
            // No tolerance argument is passed here, so the comparison uses the overload's own
            // default rather than the 1e-14 given elsewhere in these setup classes.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
