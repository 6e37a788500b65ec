/*
 * Holds the element layout along one probe axis: the layout type, casing and element sizes, the
 * element count and a reference point. Two layouts are compared field by field. Type and
 * ElementQuantity must match exactly. Every double field goes through
 * Comparison.AreApproximatelyEqual with a 1e-14 tolerance.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup:IEquatable<PhasedArrayAxisLayoutSetup>
    {
        #region Properties

        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        public double ReferencePoint;

        #endregion

        #region Public functions

        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            { return true; }

            // The && chain stops at the first mismatch, so once Type differs none of the doubles
            // are examined.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // A null or an object of another type becomes null through the as cast and yields
            // false.
            PhasedArrayAxisLayoutSetup layout = obj as PhasedArrayAxisLayoutSetup;
            return layout != null && Equals(layout);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
