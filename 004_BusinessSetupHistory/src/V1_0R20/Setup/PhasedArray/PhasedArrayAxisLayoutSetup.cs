/*
 * Holds the layout of one probe axis: its type, casing length, element gap, element length,
 * element count and a reference point, with value equality.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup.PhasedArray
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

            // Type and ElementQuantity must match exactly. The three lengths and the reference
            // point may differ by the 1e-14 tolerance given to Comparison.AreApproximatelyEqual.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {

            // Null or an object that is not a layout gives false without reaching the typed
            // Equals.
            return obj is PhasedArrayAxisLayoutSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
