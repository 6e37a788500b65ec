/*
 * Holds the primary, secondary and tertiary offsets of a phased-array wedge;
 * PhasedArrayWedgeSetup's Equals calls this comparison for its Offset.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Unlike the conventional offset, no tolerance argument is passed here, so each check
            // uses the default of Comparison.AreApproximatelyEqual.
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
