/*
 * Holds a wedge's primary, secondary and tertiary offsets, and counts two offsets equal when all
 * three are approximately equal under Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public Double Primary;
        public Double Secondary;
        public Double Tertiary;

        public Boolean Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The three checks are chained with &&, so the comparison stops at the first offset
            // that differs.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) && 
                    Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                    Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override Boolean Equals(Object obj)
        {
            var other = obj as PhasedArrayWedgeOffsetSetup;
            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
