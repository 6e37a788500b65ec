/*
 * Describes one axis of a phased array layout: its type, casing length, element gap, element
 * length, element count and reference point. Equality compares the enum and the count exactly and
 * every length within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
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
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Type and ElementQuantity must match exactly. CasingLength, ElementGap, ElementLength
            // and ReferencePoint only need to agree within 1e-14.
            return Type.Equals(other.Type)
                && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                && ElementQuantity.Equals(other.ElementQuantity)
                && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayAxisLayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
