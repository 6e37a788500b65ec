/*
 * Holds the layout of one array axis and compares two layouts by value. The layout type and
 * ElementQuantity must match exactly, while CasingLength, ElementGap, ElementLength and
 * ReferencePoint must each agree within the 1e-14 tolerance passed to
 * Comparison.AreApproximatelyEqual. Equals(object) reaches the typed Equals only for a
 * PhasedArrayAxisLayoutSetup, so null or any other type gives false.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.PhasedArray {
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup> {
        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        public double ReferencePoint;

        public bool Equals(PhasedArrayAxisLayoutSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // The chain stops at the first field that differs, so a Type mismatch skips every
            // floating-point comparison.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj) {
            return obj is PhasedArrayAxisLayoutSetup otherSetup && Equals(otherSetup);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
