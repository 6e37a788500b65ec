/*
 * Describes how phased array elements are laid out along one axis: layout type, casing length,
 * element gap and length, element count and a reference point, with value equality. Type and
 * ElementQuantity are compared exactly. The four doubles go through
 * Comparison.AreApproximatelyEqual with a tolerance of 1e-14, so values that differ only by
 * rounding can still match.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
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

            // The conditions are joined by &&, so the first mismatch stops the comparison.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            var setup = obj as PhasedArrayAxisLayoutSetup;
            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
