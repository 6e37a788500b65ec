/*
 * Holds the layout of one probe axis: layout type, casing length, element gap, element length,
 * element count and reference point. Two layouts are compared with the enum and the count exact
 * and the four doubles within a 1e-14 tolerance.
 */
using System;

using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;

        public double CasingLength;

        public double ElementGap;

        public double ElementLength;

        public int ElementQuantity;

        public double ReferencePoint;

        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Type is checked first, and the && chain stops at the first field that differs.
            return
                Type.Equals(other.Type)
                && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                && ElementQuantity.Equals(other.ElementQuantity)
                && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // PhasedArrayTransducerSetup reaches this through object.Equals when it compares
            // PrimaryAxis and SecondaryAxis.
            return obj is PhasedArrayAxisLayoutSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
