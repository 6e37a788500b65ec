/*
 * Holds a rectangular element's length and width and counts two elements as equal when both values
 * pass Comparison.AreApproximatelyEqual with a tolerance of 1e-14.
 */
using System;
using BaseUtil.Net.Math;
namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;
        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Length is checked first, and && stops there, so Width is not compared when the
            // lengths already differ.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);

        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalRectangularElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
