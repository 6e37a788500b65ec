/*
 * Holds the geometry of one axis of an element layout: a layout type, casing length, gap and
 * length per element, element count and a reference point. Equality treats the enum and the
 * element count as exact and compares the four lengths through AreApproximatelyEqual with a
 * tolerance of 1e-14.
 */
using BusinessSetupHistory.V1_0R14.Setup.Enums;
using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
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

            // The first field that fails ends the && chain, so the comparisons after it are
            // skipped.
            return Type.Equals(other.Type) &&
                    Math.Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                    ElementQuantity.Equals(other.ElementQuantity) &&
                    Math.Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj) => obj is PhasedArrayAxisLayoutSetup otherSetup && Equals(otherSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
