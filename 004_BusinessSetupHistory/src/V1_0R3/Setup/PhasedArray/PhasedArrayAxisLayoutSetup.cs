/*
 * Holds one axis of a phased-array element layout: layout type, casing length, element gap,
 * element length, element count and reference point, with field-by-field value equality. The typed
 * Equals compares the enum and the element count exactly. Every double goes through
 * Comparison.AreApproximatelyEqual with the tolerance argument 0.00000000000001 (1e-14), so two
 * layouts can match without their doubles being bit-for-bit identical.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : System.IEquatable<PhasedArrayAxisLayoutSetup>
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

            return Type.Equals(other.Type) &&
                Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 0.00000000000001) &&
                ElementQuantity.Equals(other.ElementQuantity) &&
                Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 0.00000000000001);
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for a null argument or any other type, and that ends in
            // false.
            var outherTyped = obj as PhasedArrayAxisLayoutSetup;
            if (outherTyped != null)
            {
                return Equals(outherTyped);
            }
            return false;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
