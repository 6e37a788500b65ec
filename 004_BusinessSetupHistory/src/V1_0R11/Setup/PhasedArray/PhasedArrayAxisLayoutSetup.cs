/*
 * Holds an axis layout (a layout type, four doubles and an element count) and treats two layouts
 * as equal when the type and count match exactly and each double passes
 * Comparison.AreApproximatelyEqual with a tolerance argument of 1E-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        public double ReferencePoint;

        #region IEquatable implementation
        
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

            // The && chain stops at the first mismatch, so the enum is checked before the doubles.
            // ElementQuantity is an int and must match exactly.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1E-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1E-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1E-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1E-14);
        }

        public override bool Equals(object obj)
        {
            var setup = obj as PhasedArrayAxisLayoutSetup;
            // Null or an object that is not this type or a subclass fails the cast and yields
            // false.
            return setup != null && Equals(setup);
        }

        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
