/*
 * Holds a rectangular element's length and width and compares both within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.Conventional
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

            // Both dimensions use the same explicit 1e-14 tolerance rather than the two-argument
            // overload. A length mismatch returns false without checking the width.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        public override bool Equals(object other)
        {
            // A failed cast yields null, which is rejected before the typed overload runs.
            ConventionalRectangularElementSetup otherSetup = other as ConventionalRectangularElementSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
