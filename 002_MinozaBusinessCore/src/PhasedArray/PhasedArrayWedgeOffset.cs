/*
 * Holds a wedge's offsets along the primary, secondary and tertiary axes. They are compared
 * against any IPhasedArrayWedgeOffset with Comparison's default tolerance on each axis.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using BaseUtil.Net.Math;

    [Serializable]
    public class PhasedArrayWedgeOffset : IPhasedArrayWedgeOffset, IEquatable<IPhasedArrayWedgeOffset>, IEquatable<PhasedArrayWedgeOffset>
    {
        public double Primary
        {
            get; set;
        }

        public double Secondary
        {
            get; set;
        }

        public double Tertiary
        {
            get; set;
        }
       
        public PhasedArrayWedgeOffset()
        {            
        }

        /// <summary>
        /// Copies the three axis values; a null offset throws NullReferenceException.
        /// </summary>
        public PhasedArrayWedgeOffset(IPhasedArrayWedgeOffset offset)
        {
            this.Primary = offset.Primary;
            this.Secondary = offset.Secondary;
            this.Tertiary = offset.Tertiary;
        }

        /// <summary>
        /// Two offsets match only when every axis is approximately equal; a single differing axis
        /// gives false.
        /// </summary>
        public bool Equals(IPhasedArrayWedgeOffset other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (Comparison.AreApproximatelyEqual(this.Primary, other.Primary))
                && (Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary))
                && (Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary));
        }

        public bool Equals(PhasedArrayWedgeOffset other)
        {
            return this.Equals(other as IPhasedArrayWedgeOffset);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IPhasedArrayWedgeOffset);
        }

        /// <summary>
        /// Equals uses a tolerance and is not transitive, so no hash derived from the axis
        /// values can agree with it; a constant hash keeps equal offsets in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
