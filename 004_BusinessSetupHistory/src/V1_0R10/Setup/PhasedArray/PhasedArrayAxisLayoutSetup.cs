/*
 * Describes the element layout along one phased-array axis: layout type, casing length, element
 * gap, element length, element count and reference point. Equality is by value: the enum and the
 * element count are compared exactly, and the four lengths go through
 * Comparison.AreApproximatelyEqual with tolerance argument 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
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
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // ElementQuantity is an int and is compared exactly, so layouts with different element
            // counts are unequal even when every length matches.
            return Type.Equals(other.Type) && 
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) && 
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) && 
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) && 
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayAxisLayoutSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
