/*
 * Describes the element layout along one probe axis: its orientation type, casing length, element
 * gap, element length, element count and a reference point. Two layouts are equal when Type and
 * ElementQuantity match exactly and the four doubles agree within 1e-14 through
 * Comparison.AreApproximatelyEqual. The object overload casts with as, so null or another type
 * yields false before the typed comparison runs.
 */
using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        #region Public Methods
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // && short-circuits, so the first clause that fails ends the comparison; Type.Equals
            // on an enum compares the underlying values.
            return (Type.Equals(other.Type))
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && (ElementQuantity.Equals(other.ElementQuantity))
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(Object obj)
        {
            PhasedArrayAxisLayoutSetup toCompare = obj as PhasedArrayAxisLayoutSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        /// <summary>
        /// Element orientation.
        /// </summary>
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Length in microseconds.
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// in microseconds.
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Length in microseconds.
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// Quantity
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Center frequency reference point in microseconds.
        /// </summary>
        public double ReferencePoint;
        #endregion
    }
}
