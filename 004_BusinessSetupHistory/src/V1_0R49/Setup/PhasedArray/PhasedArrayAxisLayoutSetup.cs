/*
 * Describes the element layout along one axis of a phased-array transducer: layout type, casing
 * and element dimensions, element count and reference point. Equality is by value. The four
 * doubles match within a tolerance of 1E-14, while the type and quantity must match exactly.
 * PhasedArrayTransducerSetup compares its primary and secondary axes through this class.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        public double ReferencePoint;

        #region Equality Members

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

            // Type and ElementQuantity must match exactly, while each length or position only has
            // to lie within 1E-14 of the other's. The checks run left to right and stop at the
            // first mismatch.
            return Type.Equals(other.Type) && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1E-14) &&
                Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1E-14)
                && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1E-14) && ElementQuantity.Equals(other.ElementQuantity)
                && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1E-14);
        }

        public override bool Equals(object obj)
        {
            // A null or an object of another type becomes null here, so the result is false
            // without calling the typed overload.
            PhasedArrayAxisLayoutSetup otherPhasedArrayAxisLayoutSetup = obj as PhasedArrayAxisLayoutSetup;
            return otherPhasedArrayAxisLayoutSetup != null && Equals(otherPhasedArrayAxisLayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
