/*
 * Holds three phased-array wedge offsets. Two offsets are equal when each pair agrees through
 * BaseUtil's two-argument Comparison call.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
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

            // Uses the two-argument Comparison form rather than the explicit 1e-14 of
            // ConventionalWedgeOffsetSetup, so the tolerance is whatever that form applies.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Primary, other.Primary) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Secondary, other.Secondary) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        /// <summary>
        /// A null or different-type argument fails the as cast and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            PhasedArrayWedgeOffsetSetup offset;
            offset = obj as PhasedArrayWedgeOffsetSetup;
            return offset != null && Equals(offset);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
