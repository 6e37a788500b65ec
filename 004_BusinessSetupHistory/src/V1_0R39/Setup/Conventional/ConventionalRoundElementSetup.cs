/*
 * Value equality for a round element by its diameter alone. Null and other types fail the as cast,
 * and the same instance matches at once. Otherwise Comparison.AreApproximatelyEqual decides.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.Conventional
{
    /// <summary>
    /// Round element, defined by its diameter alone.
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

            // Diameter must lie within 1e-14.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        public override bool Equals(object other)
        {
            // Null or a different type leaves otherSetup null, giving false.
            ConventionalRoundElementSetup otherSetup = other as ConventionalRoundElementSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            // The hash is object's identity hash, not derived from Diameter.
            return base.GetHashCode();
        }
    }
}
