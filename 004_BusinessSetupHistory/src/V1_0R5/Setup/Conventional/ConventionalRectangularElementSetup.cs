/*
 * Holds the length and width of a rectangular element. Two elements are equal when both dimensions
 * agree within the 1e-14 tolerance passed to the shared comparison helper.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;

        public double Width;

        #region Implementation of IEquatable<ConventionalRectangularElementSetup>

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both dimensions go through the helper rather than ==, so values within 1e-14 of each
            // other by the helper's measure still match, and the first mismatch ends the check.
            return
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalRectangularElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
