/*
 * Holds the length and width of a rectangular element. Equals compares both with a 1e-14 tolerance
 * through Comparison.AreApproximatelyEqual. The object overload casts with as, so null or another
 * type gives false.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalRectangularElementSetup
    /// <summary>
    /// Description of rectangular element.
    /// </summary>
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        /// <summary>
        /// Length and Width are matched independently, so swapping the two values gives an unequal
        /// element.
        /// </summary>
        public double Length;
        public double Width;

        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Both dimensions must be within tolerance, and && stops at the first one that is not.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalRectangularElementSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
