/*
 * Describes the element layout along one probe axis and gives value equality over all six fields:
 * layout type, casing length, element gap, element length, element count and reference point. The
 * transducer setup holds one of these for each axis and compares them through this class.
 */
using System;
using BusinessSetupHistory.V1_0R18.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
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

            // Type and ElementQuantity use their own exact Equals, which gives the same result as
            // ==. The four lengths match within the 1e-14 tolerance.
            return (Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14));
        }

        public override bool Equals(object obj)
        {
            var otherSetup = obj as PhasedArrayAxisLayoutSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
	}
}
