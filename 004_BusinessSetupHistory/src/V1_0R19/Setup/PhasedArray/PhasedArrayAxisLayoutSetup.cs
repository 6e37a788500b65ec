/*
 * Describes one axis of an array layout: its type, casing length, element gap, element length and
 * count, and a reference point. Equality requires the same Type and ElementQuantity exactly and
 * every length within 1E-14 through Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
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
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            return this.Type.Equals(other.Type)
                && Comparison.AreApproximatelyEqual(this.CasingLength, other.CasingLength, 1E-14)
                && Comparison.AreApproximatelyEqual(this.ElementGap, other.ElementGap, 1E-14)
                && Comparison.AreApproximatelyEqual(this.ElementLength, other.ElementLength, 1E-14)
                && this.ElementQuantity.Equals(other.ElementQuantity)
                && Comparison.AreApproximatelyEqual(this.ReferencePoint, other.ReferencePoint, 1E-14);
        }

        public override bool Equals(object obj)
        {
            // Null or an argument of another type gives false; otherwise the call lands in the
            // typed Equals.
            var element = obj as PhasedArrayAxisLayoutSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
