using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    /// <summary>
    /// Saved layout of one probe axis. Casing length, gap, element length and reference point use
    /// an explicit 1e-14 tolerance, while Type and ElementQuantity are compared exactly.
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        /// <summary>
        /// Gets or sets the type of the axis layout.
        /// </summary>
        /// <value>
        /// The type of the axis layout.
        /// </value>
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Gets or sets the casing length.
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// Gets or sets the element gap.
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Gets or sets the length of the element.
        /// </summary>
        /// <value>
        /// The length of the element.
        /// </value>
        public double ElementLength;

        /// <summary>
        /// Gets or sets the element quantity.
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Gets or sets the reference point.
        /// </summary>
        public double ReferencePoint;

        /// <summary>
        /// Check two equality from object
        /// </summary>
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

            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <summary>
        /// Check two equality from object
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast accepts derived instances, so a derived layout with equal fields counts
            // as equal.
            var value = obj as PhasedArrayAxisLayoutSetup;

            return value != null && this.Equals(value);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
