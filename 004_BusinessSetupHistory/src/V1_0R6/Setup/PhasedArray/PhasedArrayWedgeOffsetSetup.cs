/*
 * Holds a phased-array wedge's three offsets. Two are equal when all three match within the
 * tolerance of Comparison.AreApproximatelyEqual, and PhasedArrayWedgeSetup compares its Offset
 * through this.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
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

            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // Null or another type becomes null here and so gives false.
            var other = obj as PhasedArrayWedgeOffsetSetup;

            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
