/*
 * Holds a wedge's Primary, Secondary and Tertiary offsets. Equals checks for the same instance
 * first, then compares each offset with AreApproximatelyEqual at its default tolerance.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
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

            if (this == other)
                return true;
            return Primary.AreApproximatelyEqual(other.Primary)
                && Secondary.AreApproximatelyEqual(other.Secondary)
                && Tertiary.AreApproximatelyEqual(other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // The type pattern rejects null and other types, so only a PhasedArrayWedgeOffsetSetup
            // reaches the typed comparison.
            if (obj is PhasedArrayWedgeOffsetSetup other)
                return Equals(other);
            else
                return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
