/*
 * Holds the primary, secondary and tertiary offsets of a conventional wedge, copies them from any
 * IConventionalWedgeOffset, and compares them approximately through Comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    ///     Ordinary wedge offset.
    /// </summary>
    [Serializable]
    public class ConventionalWedgeOffset : IConventionalWedgeOffset
    {
        /// <summary>
        /// ConventionalWedge.SetDefaultValues writes this value into Primary.
        /// </summary>
        public static readonly double DefaultPrimaryOffsetInMeter = -0.00001;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalWedgeOffset"/> class.
        /// </summary>
        public ConventionalWedgeOffset()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalWedgeOffset"/> class.
        /// </summary>
        /// <param name="offset">The offset.</param>
        public ConventionalWedgeOffset(IConventionalWedgeOffset offset)
        {
            Primary = offset.Primary;
            Secondary = offset.Secondary;
            Tertiary = offset.Tertiary;
        }

        /// <summary>
        /// A null argument returns false, and the same instance returns true without comparing
        /// values.
        /// </summary>
        public bool Equals(IConventionalWedgeOffset other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public bool Equals(ConventionalWedgeOffset other)
        {
            return Equals((IConventionalWedgeOffset)other);
        }

        /// <summary>
        /// An object that is not an IConventionalWedgeOffset casts to null and so compares as
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalWedgeOffset);
        }

        public override int GetHashCode()
        {
            // The hash uses the exact double bits, so offsets that are equal within the tolerance
            // can still hash differently.
            return (Primary.GetHashCode() * 397 ^
                Secondary.GetHashCode()) * 397 ^
                Tertiary.GetHashCode();
        }

        public double Primary { get; set; }

        public double Secondary { get; set; }

        public double Tertiary { get; set; }
    }
}
