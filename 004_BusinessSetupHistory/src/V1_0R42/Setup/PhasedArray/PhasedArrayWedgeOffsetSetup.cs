/*
 * Holds a three-part offset for a wedge, Primary, Secondary and Tertiary. Two offsets are equal
 * when each part matches under Comparison.AreApproximatelyEqual, called here without an explicit
 * tolerance, unlike the 1e-14 used by the wedge classes that contain an offset.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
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

            return Comparison.AreApproximatelyEqual(this.Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary);
        }

        /// <summary>
        /// Any object that is not a PhasedArrayWedgeOffsetSetup, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PhasedArrayWedgeOffsetSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public double Primary;
        public double Secondary;
        public double Tertiary;
    }
}
