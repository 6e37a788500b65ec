/*
 * Describes one axis of a phased-array element layout: type, casing length, element gap and
 * length, element count and reference point. Two layouts are equal when type and count match
 * exactly and the four lengths are approximately equal.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;
        public Double CasingLength;
        public Double ElementGap;
        public Double ElementLength;
        public Int32 ElementQuantity;
        public Double ReferencePoint;

        public Boolean Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Type is an enum and ElementQuantity an Int32, so both compare exactly. A layout with
            // 32 elements never equals one with 31, however close the lengths are.
            return Type.Equals(other.Type) &&
                    Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength) &&
                    Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap) &&
                    Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength) &&
                    ElementQuantity.Equals(other.ElementQuantity) &&
                    Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint);
        }

        public override Boolean Equals(Object obj)
        {
            var other = obj as PhasedArrayAxisLayoutSetup;
            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
