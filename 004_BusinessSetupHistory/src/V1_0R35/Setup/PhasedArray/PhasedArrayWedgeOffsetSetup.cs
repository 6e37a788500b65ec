/*
 * Holds a wedge's offsets on three axes and compares them with the
 * Comparison.AreApproximatelyEqual overload that takes no tolerance, unlike the explicit 1e-14
 * that the wedge classes containing it pass for their own doubles.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;

        public double Secondary;

        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // Both wedge classes reach this method through object.Equals on their Offset fields.
            return obj is PhasedArrayWedgeOffsetSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
