/*
 * Describes one axis of a phased array element layout and compares layouts by value. ElementPitch
 * is derived from gap and length rather than stored. The copy constructor takes every settable
 * value from any IPhasedArrayAxisLayout. All Equals overloads lead into the interface overload,
 * which compares doubles approximately and the other members exactly.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;

    using BaseUtil.Net.Math;

    using Minoza.Model.Probe;

    [Serializable]
    public class PhasedArrayAxisLayout : IPhasedArrayAxisLayout, IEquatable<IPhasedArrayAxisLayout>, IEquatable<PhasedArrayAxisLayout>
    {
        public PhasedArrayAxisLayoutType Type { get; set; }

        public double CasingLength { get; set; }

        public double ElementGap { get; set; }

        public double ElementLength { get; set; }

        public int ElementQuantity { get; set; }

        /// <summary>
        /// Centre-to-centre spacing: for example, a gap of 0.1 and an element length of 0.5 give a
        /// pitch of 0.6 in the same unit.
        /// </summary>
        public double ElementPitch => this.ElementGap + this.ElementLength;

        public double ReferencePoint { get; set; }

        public WiringDirection WiringDirection { get; set; }

        public PhasedArrayAxisLayout()
        {
        }

        /// <summary>
        /// The source must not be null, because it is dereferenced for each property without a
        /// check.
        /// </summary>
        public PhasedArrayAxisLayout(IPhasedArrayAxisLayout axisLayout)
        {
            this.CasingLength = axisLayout.CasingLength;
            this.ElementGap = axisLayout.ElementGap;
            this.ElementLength = axisLayout.ElementLength;
            this.ElementQuantity = axisLayout.ElementQuantity;
            this.ReferencePoint = axisLayout.ReferencePoint;
            this.Type = axisLayout.Type;
            this.WiringDirection = axisLayout.WiringDirection;
        }

        #region IEquatable<PhasedArrayAxisLayout> implementation

        public bool Equals(IPhasedArrayAxisLayout other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Floating-point members go through Comparison.AreApproximatelyEqual, so small
            // rounding differences do not break equality. The other side's pitch is used as that
            // object reports it.
            return
                Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength) &&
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
            // Anything that does not implement IPhasedArrayAxisLayout, including null, becomes
            // null through the as cast and compares unequal.
            return Equals(obj as IPhasedArrayAxisLayout);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines every stored property with the multiply-by-397-and-xor pattern. The
                // unchecked block makes overflow wrap instead of throwing, and the derived
                // ElementPitch is left out.
                int hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ CasingLength.GetHashCode();
                hashCode = (hashCode * 397) ^ ElementGap.GetHashCode();
                hashCode = (hashCode * 397) ^ ElementLength.GetHashCode();
                hashCode = (hashCode * 397) ^ ElementQuantity;
                hashCode = (hashCode * 397) ^ ReferencePoint.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)WiringDirection;
                return hashCode;
            }
        }
        #endregion
    }
}
