/*
 * Describes the element layout along one probe axis: its type, casing length, element gap and
 * length, element count and reference point. Two layouts are compared field by field. The enum
 * type and element count must match exactly, while the four doubles go through
 * Comparison.AreApproximatelyEqual with 1e-14 passed as the tolerance.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        #region Public properties

        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public Int32 ElementQuantity;
        public double ReferencePoint;
        #endregion

        #region Equality members
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The && chain stops at the first mismatch, so later fields are not read once one
            // differs.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type becomes null here, and the method then
            // returns false.
            PhasedArrayAxisLayoutSetup setup = obj as PhasedArrayAxisLayoutSetup;
            return (!ReferenceEquals(setup, null) && this.Equals(setup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
