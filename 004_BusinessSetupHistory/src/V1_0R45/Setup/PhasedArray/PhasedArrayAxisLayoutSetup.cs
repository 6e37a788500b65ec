/*
 * Describes the element layout along one probe axis: layout type, casing length, element gap and
 * length, element count and a reference point. Equality matches the type and count exactly and the
 * four lengths within 1e-14, stopping at the first mismatch.
 */
using BusinessSetupHistory.V1_0R45.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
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

            // Type.Equals on the enum and ElementQuantity.Equals on the int give the same result
            // as ==; the enum call boxes its argument.
            return this.Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(this.CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.ElementLength, other.ElementLength, 1e-14)
                   && this.ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(this.ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayAxisLayoutSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
