/*
 * Stores a rectangular element's length and width. Equals compares both with the library's default
 * tolerance, because it passes no tolerance, not BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.Conventional
{
    /// <summary>
    /// Rectangular element size. Length and width compare with tolerance, so small rounding in
    /// stored values is not a change.
    /// </summary>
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
                
            return Comparison.AreApproximatelyEqual(Length, other.Length) && Comparison.AreApproximatelyEqual(Width, other.Width);
        }

        public override bool Equals(object other)
        {
            var otherObject = other as ConventionalRectangularElementSetup;

            // Null or an object of another type gives false without reaching the typed overload.
            return otherObject != null && Equals(otherObject);
        }

        public override int GetHashCode()
        {
            // The hash is the inherited reference hash, so two elements that Equals accepts
            // usually get different hash codes.
            return base.GetHashCode();
        }
    }
}
