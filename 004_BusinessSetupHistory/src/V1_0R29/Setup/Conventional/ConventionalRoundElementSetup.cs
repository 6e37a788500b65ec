/*
 * Gives a conventional round element value equality on its diameter alone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.Conventional
{
    /// <summary>
    /// Round element sized by its diameter only, compared with tolerance.
    /// </summary>
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This is the Comparison overload without BusinessSetup.DoublePrecision, so the
            // overload's default tolerance applies here.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter);
        }

        /// <summary>
        /// Returns false for null and for any other type, through the as cast and null check.
        /// </summary>
        public override bool Equals(object other)
        {
            var otherObject = other as ConventionalRoundElementSetup;

            return otherObject != null && Equals(otherObject);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
