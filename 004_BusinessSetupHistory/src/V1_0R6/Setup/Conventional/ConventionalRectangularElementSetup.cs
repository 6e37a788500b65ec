/*
 * Holds the length and width of a rectangular transducer element. Two elements are equal when both
 * dimensions match within the tolerance of Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;

        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Both dimensions must match. A matching length with a differing width yields false,
            // and the width test is skipped once the length fails.
            return Comparison.AreApproximatelyEqual(Length, other.Length)
                   && Comparison.AreApproximatelyEqual(Width, other.Width);
        }

        public override bool Equals(object other)
        {
            var conventionalRectangularElementSetup = other as ConventionalRectangularElementSetup;

            return conventionalRectangularElementSetup != null && Equals(conventionalRectangularElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
