/*
 * Holds a layout type, an element count and four double dimensions for a phased-array axis, and
 * gives them value equality. Type and ElementQuantity must match exactly, while each double is
 * compared through Comparison.AreApproximatelyEqual with tolerance 1e-14.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : System.IEquatable<PhasedArrayAxisLayoutSetup>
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The enum and integer checks come first and are exact, so a differing element count
            // fails without any tolerance applied.
            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <summary>
        /// A null or other-typed argument fails the as cast and yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            PhasedArrayAxisLayoutSetup phasedArrayAxisLayoutSetup = obj as PhasedArrayAxisLayoutSetup;
            return phasedArrayAxisLayoutSetup != null && Equals(phasedArrayAxisLayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
