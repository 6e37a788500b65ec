/*
 * Describes one axis of a phased-array element layout and compares two layouts by value. The
 * layout type and the element quantity must match exactly, while the casing length, element gap,
 * element length and reference point must agree within 1e-14.
 */
using System;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        /// <summary>
        /// For example, 16 elements of length 0.5 with gap 0.1 put the last element at 15 * 0.6 = 9
        /// and the middle of all elements at 4.5.
        /// </summary>
        public double ReferencePoint;      // 0 - nothing, 1 element 0, ((ElementQuantity - 1) * (ElementLength + ElementGap)/2) middle of the all element, (ElementQuantity -1) * (ElementLength + ElementGap) last element.

        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Comparison stops at the first member that differs, so an axis with a different Type
            // is rejected before any double is checked.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            var otherCompare = obj as PhasedArrayAxisLayoutSetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
