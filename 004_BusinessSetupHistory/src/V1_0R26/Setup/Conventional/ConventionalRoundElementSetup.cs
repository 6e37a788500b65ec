/*
 * Holds the diameter of a round element. Equals compares it with a 1e-14 tolerance through
 * Comparison.AreApproximatelyEqual, and the object overload casts with as so that null or another
 * type compares unequal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalRoundElementSetup
    /// <summary>
    /// Description of a round element.
    /// </summary>
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        /// <summary>
        /// The only field, so it alone decides equality between two distinct instances.
        /// </summary>
        public double Diameter;

        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Null was already rejected above, so only the tolerance test remains.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalRoundElementSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
