/*
 * Holds a rectangular element's length and width. Two setups are equal when
 * Comparison.AreApproximatelyEqual accepts both dimensions. The object override rejects null and
 * other types before the typed comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.Conventional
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

            // Length is checked first, and && stops there on a mismatch, so Width is compared only
            // when the lengths agree.
            return Comparison.AreApproximatelyEqual(Length, other.Length) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width);
        }

        public override bool Equals(object other)
        {
            var instance = other as ConventionalRectangularElementSetup;
            return instance != null && Equals(instance);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
