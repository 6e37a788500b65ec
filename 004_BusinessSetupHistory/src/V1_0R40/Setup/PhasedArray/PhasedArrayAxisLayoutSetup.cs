/*
 * Holds the geometry of one phased-array axis layout and compares two layouts by value. The layout
 * type and the element count must match exactly, while the lengths and the reference point match
 * within a tolerance.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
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
            if (other is null)
            {
                return false;
            }

            // Reference check: the same instance is equal to itself without any field being
            // compared.
            if (this == other)
            {
                return true;
            }

            // Each length field goes to Comparison.AreApproximatelyEqual with an explicit
            // tolerance of 1e-14 rather than being tested with ==.
            return Type.Equals(other.Type) && 
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) && 
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayAxisLayoutSetup o && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
