/*
 * Value equality for a length and width pair. The object overload filters out null and other
 * types, and the typed overload short-circuits on the same instance. After that, both dimensions
 * go to Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.Conventional
{
    /// <summary>
    /// Rectangular element size, compared approximately.
    /// </summary>
    public class ConventionalRectangularElementSetup: IEquatable<ConventionalRectangularElementSetup>
    {
        /// <summary>
        /// Length is checked before Width, so a Length mismatch skips the Width test.
        /// </summary>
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

            // Both length and width must lie within 1e-14.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        public override bool Equals(object other)
        {
            ConventionalRectangularElementSetup otherSetup = other as ConventionalRectangularElementSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            // Object's identity hash, unrelated to Length and Width.
            return base.GetHashCode();
        }
    }
}
