/*
 * Holds the length and width of a rectangular element and compares them with the
 * AreApproximatelyEqual extension at 1e-14. Length is checked first, and Width only if Length
 * matched.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;

        public double Width;

        /// <summary>
        /// Null is rejected and the same instance is accepted before any dimension is read.
        /// </summary>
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

            return Length.AreApproximatelyEqual(other.Length, 1e-14) && Width.AreApproximatelyEqual(other.Width, 1e-14);
        }

        /// <summary>
        /// A null or any other type fails the pattern match and yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is ConventionalRectangularElementSetup elementSetup && Equals(elementSetup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
