/*
 * Holds a round element's diameter and counts two elements equal when their diameters match within
 * 1E-14 as Comparison.AreApproximatelyEqual judges.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
{
    /// <summary>
    /// Diameter of a round element.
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

            // The diameter uses a 1E-14 tolerance.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1E-14);
        }

        /// <summary>
        /// A null or differently typed argument gives false here; a matching one goes to the typed
        /// Equals, which also returns true at once for the same instance.
        /// </summary>
        public override bool Equals(object other)
        {
            ConventionalRoundElementSetup otherConverted = other as ConventionalRoundElementSetup;
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
