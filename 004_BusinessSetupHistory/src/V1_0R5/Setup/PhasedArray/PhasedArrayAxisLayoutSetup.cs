/*
 * Describes how phased-array elements are laid out along one axis, by layout type, casing length,
 * element gap, element length, element count and reference point, and compares two layouts by
 * value.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;

namespace BusinessSetupHistory.V1_0R5.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        #region Descriptors
        public PhasedArrayAxisLayoutType Type;

        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        public double ReferencePoint;
        #endregion

        #region Public methods
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The enum and the element count must match exactly, while the four lengths go through
            // Comparison.AreApproximatelyEqual with a tolerance argument of 1e-14. The checks stop
            // at the first mismatch.
            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // For null or an object of another type the as-cast yields null, so the result is
            // false.
            var setup = obj as PhasedArrayAxisLayoutSetup;

            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
