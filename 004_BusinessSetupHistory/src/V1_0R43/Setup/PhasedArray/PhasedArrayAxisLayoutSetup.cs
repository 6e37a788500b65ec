/*
 * Stores one phased-array axis layout as public fields and compares two layouts by value. Type and
 * ElementQuantity must match exactly, while CasingLength, ElementGap, ElementLength and
 * ReferencePoint each go through Comparison.AreApproximatelyEqual with a tolerance argument of
 * 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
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
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Type.Equals(other.Type)
                && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                && ElementQuantity.Equals(other.ElementQuantity)
                && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // The type pattern rejects null and any object that is neither this type nor a
            // subclass of it, and hands a match to the typed Equals.
            if (!(obj is PhasedArrayAxisLayoutSetup setup))
                return false;

            return Equals(setup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
