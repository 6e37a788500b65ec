/*
 * Describes the element layout along one phased-array axis: a casing length, element gap and
 * element length, an element count and a reference point. Every value except the count is in
 * metres. Equals compares the enum Type and ElementQuantity exactly and the four lengths within an
 * explicit tolerance of 1e-14. Equals(object) forwards only when the argument casts to this type.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        #region Public Fields

        public Enums.PhasedArrayAxisLayoutType Type;
        public double CasingLength; // [m]
        public double ElementGap; // [m]
        public double ElementLength; // [m]
        public int ElementQuantity;
        public double ReferencePoint; // [m]

        #endregion Public Fields

        #region Public Methods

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

            // The tolerance covers only the four double lengths. Type and ElementQuantity must
            // match exactly, so 16 elements against 17 is unequal whatever the lengths are.
            const double TOLERANCE = 1e-14;
            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, TOLERANCE)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, TOLERANCE)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, TOLERANCE)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, TOLERANCE);
        }

        public override bool Equals(object obj)
        {
            var o = obj as PhasedArrayAxisLayoutSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        #endregion Public Methods
    }
}
