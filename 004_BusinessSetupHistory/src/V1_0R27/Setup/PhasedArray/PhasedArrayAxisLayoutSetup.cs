/*
 * Holds the layout of elements along one axis of a phased-array probe: layout type, casing length,
 * element gap, element length, element count and reference point. Equality compares the enum and
 * the count exactly and each double through Comparison.AreApproximatelyEqual with an epsilon of
 * 1E-14, so values that differ by no more than that tolerance still match.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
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
            if (other == null)
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The && chain stops at the first field that differs, so later comparisons run only
            // when every earlier one passes.
            return Type.Equals(other.Type)
                && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, epsilon: 1E-14)
                && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, epsilon: 1E-14)
                && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, epsilon: 1E-14)
                && ElementQuantity.Equals(other.ElementQuantity)
                && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, epsilon: 1E-14);
        }

        public override bool Equals(object obj)
        {
            return (obj is PhasedArrayAxisLayoutSetup element) && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
