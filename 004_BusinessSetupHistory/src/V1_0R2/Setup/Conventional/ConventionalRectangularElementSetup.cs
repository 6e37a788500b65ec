/*
 * Holds the length and width of a rectangular element; two elements are equal when both sizes
 * match within a 1e-14 tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;
        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        public override bool Equals(object other)
        {
            // Any object that is not this type, including null, yields false.
            return other is ConventionalRectangularElementSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
