/*
 * Describes how elements are laid out along one axis, with casing length, element gap and length,
 * element count and a reference point, and compares two layouts by value. The four lengths match
 * within the tolerance 1e-14 passed to Comparison.AreApproximatelyEqual, while Type and
 * ElementQuantity must match exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;


namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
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
            if (other == null) { return false; }
            if (this == other) { return true; }

            return (Type.Equals(other.Type) &&
                    Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                    Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                    Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                    ElementQuantity.Equals(other.ElementQuantity) &&
                    Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14));
        }

        public override bool Equals(object obj)
        {
            // Null or any other type gives false before the typed Equals is reached.
            var other = obj as PhasedArrayAxisLayoutSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
