/*
 * Holds the layout of elements along one axis of a phased-array probe and decides value equality.
 * The enum Type and the integer ElementQuantity must match exactly, while the four lengths and
 * positions only need to agree within 1e-14 by Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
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

            // All four double comparisons below share this tolerance, so changing it loosens or
            // tightens CasingLength, ElementGap, ElementLength and ReferencePoint together.
            const double epsilon = 1e-14;

            return
                Type.Equals(other.Type) &&
                Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, epsilon) &&
                Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, epsilon) &&
                Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, epsilon) &&
                ElementQuantity.Equals(other.ElementQuantity) &&
                Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, epsilon);
        }

        /// <summary>
        /// A null or an object of another type fails the as-cast and gives false; anything else
        /// goes to the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            PhasedArrayAxisLayoutSetup castOther = obj as PhasedArrayAxisLayoutSetup;
            return castOther != null && Equals(castOther);
        }

        public override int GetHashCode()
        { return base.GetHashCode(); }
    }
}
