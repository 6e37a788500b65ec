/*
 * Describes how elements are laid out along one axis of a transducer. ElementPitch is not stored;
 * it is computed from the gap plus the element length. A copy constructor takes its values from
 * any IPhasedArrayAxisLayout. The equality members compare floating-point dimensions with a
 * tolerance, and GetHashCode mixes all the stored fields.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Wedge containing all the important information regarding an axis of a specific row of elements as well as the overall layout of its elements.
    /// </summary>
    [Serializable]
    public class PhasedArrayAxisLayout : IPhasedArrayAxisLayout, IEquatable<IPhasedArrayAxisLayout>, IEquatable<PhasedArrayAxisLayout>
    {
        /// <inheritdoc/>
        public PhasedArrayAxisLayoutType Type { get; set; }

        /// <inheritdoc/>
        public double CasingLength { get; set; }

        /// <inheritdoc/>
        public double ElementGap { get; set; }

        /// <inheritdoc/>
        public double ElementLength { get; set; }

        /// <inheritdoc/>
        public int ElementQuantity { get; set; }

        /// <inheritdoc/>
        public double ElementPitch => ElementGap + ElementLength;

        /// <inheritdoc/>
        public double ReferencePoint { get; set; }

        /// <inheritdoc/>
        public WiringDirection WiringDirection { get; set; }

        /// <summary>
        ///     Default parameter less constructor. Used by the serializer.
        /// </summary>
        public PhasedArrayAxisLayout()
        {
        }

        /// <summary>
        ///     Default constructor.
        /// </summary>
        public PhasedArrayAxisLayout(IPhasedArrayAxisLayout axisLayout)
        {
            // Copies every stored field. ElementPitch is not copied, because it is always
            // recomputed from ElementGap and ElementLength, so the copy ends up with the same
            // pitch.
            CasingLength = axisLayout.CasingLength;
            ElementGap = axisLayout.ElementGap;
            ElementLength = axisLayout.ElementLength;
            ElementQuantity = axisLayout.ElementQuantity;
            ReferencePoint = axisLayout.ReferencePoint;
            Type = axisLayout.Type;
            WiringDirection = axisLayout.WiringDirection;
        }

        public bool Equals(IPhasedArrayAxisLayout other)
        {
            if (other == null)
            {
                return false;
            }

            // Returns true at once for the same instance. A null argument has already returned
            // false above, so a null passed through either typed overload also yields false.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Lengths are compared with Comparison.AreApproximatelyEqual, while the quantity and
            // the two enums must match exactly. The pitch check follows from the gap and length
            // checks: a gap of 0.1 and a length of 0.5 give a pitch of 0.6 on both sides.
            return Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength) &&
                Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap) &&
                Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength) &&
                ElementQuantity.Equals(other.ElementQuantity) &&
                Comparison.AreApproximatelyEqual(ElementPitch, other.ElementPitch) &&
                Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint) &&
                WiringDirection.Equals(other.WiringDirection) &&
                Type.Equals(other.Type);
        }

        public bool Equals(PhasedArrayAxisLayout other)
        {
            return Equals((IPhasedArrayAxisLayout)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IPhasedArrayAxisLayout);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running value by 397 and XORs in the next field.
                // unchecked lets the multiplication wrap on overflow instead of throwing.
                var hashCode = (int) Type;
                hashCode = (hashCode*397) ^ CasingLength.GetHashCode();
                hashCode = (hashCode*397) ^ ElementGap.GetHashCode();
                hashCode = (hashCode*397) ^ ElementLength.GetHashCode();
                hashCode = (hashCode*397) ^ ElementQuantity;
                hashCode = (hashCode*397) ^ ReferencePoint.GetHashCode();
                hashCode = (hashCode*397) ^ (int) WiringDirection;
                return hashCode;
            }
        }
    }
}
