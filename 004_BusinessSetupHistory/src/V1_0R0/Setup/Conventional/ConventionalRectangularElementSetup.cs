/*
 * Holds a rectangular element's length and width and treats two elements as equal when both
 * dimensions match within 1E-14.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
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

            // Length is checked first and Width only when Length passes; both must agree.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14);
        }

        public override bool Equals(object other)
        {
            ConventionalRectangularElementSetup otherConverted = other as ConventionalRectangularElementSetup;
            // as yields null for a different type, and the null check turns that into false.
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
