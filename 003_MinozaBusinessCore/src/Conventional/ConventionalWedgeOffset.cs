using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Three-axis offset of a wedge. Its axes are compared with Comparison's default tolerance, not
    /// the explicit 1e-06 used for element sizes.
    /// </summary>
    [Serializable]
    public class ConventionalWedgeOffset : IConventionalWedgeOffset
    {
        /// <summary>
        /// The parameter could specify the offset between the scanning surface and the element in the direction of ultrasound propagation.
        /// It also indicates how far the wedge entry is offset relative to the index axis.
        /// </summary>
        public double Primary { get; set; }

        /// <summary>
        /// The parameter could specify how far the element is inset in the scanning surface plane.
        /// It also indicates how far the wedge entry is offset relative to the scan axis.
        /// </summary>
        public double Secondary { get; set; }

        /// <summary>
        /// The parameter is generally related to the third axis that does not belong to index/scan plane 
        /// </summary>
        public double Tertiary { get; set; }

        /// <summary>
        /// In meters, so the default primary offset is -0.01 mm.
        /// </summary>
        public static readonly double DefaultPrimaryOffsetInMeter = -0.00001;

        public ConventionalWedgeOffset() {}

        /// <summary>
        /// Field-by-field copy that dereferences offset directly. Callers check for null first, as
        /// ConventionalWedge does.
        /// </summary>
        public ConventionalWedgeOffset(IConventionalWedgeOffset offset)
        {
            Primary = offset.Primary;
            Secondary = offset.Secondary;
            Tertiary = offset.Tertiary;
        }

        public bool Equals(IConventionalWedgeOffset other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // No tolerance argument is passed, so each axis uses Comparison's default tolerance.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) && Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public bool Equals(ConventionalWedgeOffset other)
        {
            return Equals((IConventionalWedgeOffset) other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalWedgeOffset);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Primary.GetHashCode();
                hashCode = (hashCode * 397) ^ Secondary.GetHashCode();
                hashCode = (hashCode * 397) ^ Tertiary.GetHashCode();
                return hashCode;
            }
        }
    }
}
