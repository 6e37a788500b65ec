/*
 * Holds the primary, secondary and tertiary components of a wedge offset, and counts two offsets
 * equal when each pair is close according to Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // No tolerance argument is passed here, so the library's default applies instead of
            // the 1E-14 used by the other setup types.
            return Comparison.AreApproximatelyEqual(this.Primary, other.Primary) 
                   && Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary) 
                   && Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            var element = obj as PhasedArrayWedgeOffsetSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
