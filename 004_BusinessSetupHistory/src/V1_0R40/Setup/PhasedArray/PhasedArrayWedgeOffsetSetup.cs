/*
 * Holds a wedge offset on three axes, primary, secondary and tertiary, and compares them
 * approximately.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup: IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        /// <summary>
        /// Each value goes through the two-argument AreApproximatelyEqual, without the 1e-14
        /// tolerance the wedge setups pass for their own doubles; the first mismatch ends the
        /// check.
        /// </summary>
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

            // Exact double win on toolkit is different from the one on .Net. Need the understand why for precision problem 
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayWedgeOffsetSetup other = obj as PhasedArrayWedgeOffsetSetup;
            // A null or differently typed argument fails the cast and returns false.
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
