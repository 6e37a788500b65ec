/*
 * Holds primary, secondary and tertiary wedge offsets. Two offsets are equal when all three are
 * approximately equal under the two-argument Comparison.AreApproximatelyEqual, whose tolerance
 * comes from Comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : System.IEquatable<PhasedArrayWedgeOffsetSetup>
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
            // && stops at the first axis that differs, checking Primary first.
            return Comparison.AreApproximatelyEqual(this.Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // Null or another type yields false.
            return obj is PhasedArrayWedgeOffsetSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
