using System;
using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    /// <summary>
    /// Setup for the axis layout
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        /// <summary>
        /// Axis layout type
        /// </summary>
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Casing length
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// Gap in millimeters between two elements
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Active surface in millimeters
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// Total number of elements on this axis for the connector part
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Reference Point
        /// </summary>
        public double ReferencePoint;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>
        /// To be considered equal to another <see cref="PhasedArrayAxisLayoutSetup"/>, the two instances must be the same value for <see cref="Type"/>,
        /// <see cref="CasingLength"/>, <see cref="ElementGap"/>, <see cref="ElementLength"/>, <see cref="ElementQuantity"/> and <see cref="ReferencePoint"/>
        /// </remarks>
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

            // Type and ElementQuantity must match exactly, while CasingLength, ElementGap,
            // ElementLength and ReferencePoint may each differ by up to 1e-14.
            return this.Type.Equals(other.Type) &&
                    Comparison.AreApproximatelyEqual(this.CasingLength, other.CasingLength, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.ElementGap, other.ElementGap, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.ElementLength, other.ElementLength, 1e-14) &&
                    this.ElementQuantity.Equals(other.ElementQuantity) &&
                    Comparison.AreApproximatelyEqual(this.ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A null argument, or one that is not an axis layout, fails the as cast and compares
            // unequal without reaching the typed Equals.
            var phasedArrayAxisLayout = obj as PhasedArrayAxisLayoutSetup;
            return phasedArrayAxisLayout != null && this.Equals(phasedArrayAxisLayout);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. Get the hash for this instance.
        /// </summary>
        /// <returns>A hash code value for this instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
