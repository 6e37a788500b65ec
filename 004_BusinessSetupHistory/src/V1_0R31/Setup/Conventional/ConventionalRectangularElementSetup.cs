/*
 * Holds the length and width of a rectangular transducer element. Two elements count as equal when
 * both dimensions are approximately equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;
        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both dimensions go through Comparison.AreApproximatelyEqual with its default
            // arguments instead of ==, and both must match.
            return Comparison.AreApproximatelyEqual(Length, other.Length) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width);
        }

        public override bool Equals(Object other)
        {
            var otherConventionalRectangularElementSetup = other as ConventionalRectangularElementSetup;
            // A null or foreign object fails the as cast and yields false. A derived type is still
            // compared field by field.
            return otherConventionalRectangularElementSetup != null && Equals(otherConventionalRectangularElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
