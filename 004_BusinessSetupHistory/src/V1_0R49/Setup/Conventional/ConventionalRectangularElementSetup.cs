/*
 * Holds a rectangular element's length and width, and treats two elements as equal when both
 * dimensions match within a fixed tolerance.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using BaseUtil.Net.Math;
    using System;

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

            // The same 1e-14 tolerance is passed for both dimensions; how it is applied is up to
            // Comparison.AreApproximatelyEqual.
            const double tolerance = 0.00000000000001;

            return Comparison.AreApproximatelyEqual(this.Length, other.Length, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Width, other.Width, tolerance);
        }

        public override bool Equals(object other)
        {
            // Null or a different type fails the pattern test and yields false.
            return other is ConventionalRectangularElementSetup elementSetup && this.Equals(elementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
