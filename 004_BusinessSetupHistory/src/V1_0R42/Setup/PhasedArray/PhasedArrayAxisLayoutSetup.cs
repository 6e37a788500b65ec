/*
 * Holds the geometry of one axis of a phased-array element layout: a layout type, an element
 * count, and the casing, element and gap lengths plus a reference point as doubles. Equals matches
 * Type and ElementQuantity exactly. It compares every double through
 * Comparison.AreApproximatelyEqual with a tolerance of 1e-14, so values that differ only within
 * that tolerance still count as equal.
 */
using System;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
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

            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 0.00000000000001)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 0.00000000000001);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayAxisLayoutSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        /// <summary>
        /// ElementQuantity is the only count in the layout and is compared exactly, unlike the
        /// lengths around it.
        /// </summary>
        public int ElementQuantity;
        public double ReferencePoint;
    }
}
