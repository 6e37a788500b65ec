/*
 * Holds the layout of one phased-array axis (its type, casing and element lengths, gap, element
 * count and reference point) as public fields with value equality. Equals(object) casts and defers
 * to the typed Equals, which compares the enum and the count exactly and passes every double
 * through Comparison.AreApproximatelyEqual instead of ==.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            // A null argument yields false rather than throwing.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // All six fields must match, and the && chain stops at the first mismatch.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint);
        }

        public override bool Equals(object obj)
        {
            // The as cast gives null for any other type, so such objects compare unequal.
            var other = obj as PhasedArrayAxisLayoutSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public Enums.PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// casing>
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// gap>
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// pitch>
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// count>
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// refpoint>
        /// </summary>
        public double ReferencePoint;
    }
}
