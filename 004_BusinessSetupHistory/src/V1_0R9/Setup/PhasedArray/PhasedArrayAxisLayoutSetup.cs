/*
 * Holds how elements are laid out along one axis of a phased array: a layout type, an element
 * count and four lengths. Type and count must match exactly. Each of the four doubles is compared
 * with AreApproximatelyEqual, passing 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using Enums = BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public Enums.PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        public double ReferencePoint;

        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Because && short-circuits, the first field that differs ends the comparison and the
            // fields after it are never read.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // The type test also turns a null argument into false before the cast runs.
            return obj is PhasedArrayAxisLayoutSetup && Equals((PhasedArrayAxisLayoutSetup) obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
