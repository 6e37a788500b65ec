/*
 * Describes one axis of an element layout: a layout type, casing length, element gap and length,
 * element count and reference point. Two axes are compared field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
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

            // Type and ElementQuantity must match exactly, and the four lengths only approximately
            // through Comparison.AreApproximatelyEqual; the && chain stops at the first mismatch.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint);
        }

        /// <summary>
        /// A null or foreign object fails the as-cast and yields false before the typed overload
        /// runs.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = obj as PhasedArrayAxisLayoutSetup;
            return other != null && Equals(other);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
