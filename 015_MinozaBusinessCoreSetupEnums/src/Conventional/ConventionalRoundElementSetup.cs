/*
 * Gives a round element equality by its diameter, and by nothing else.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.Conventional
{
    /// <summary>
    /// Round element described by its diameter alone, compared within 1e-14.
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

            // The same instance returns true before the tolerance comparison runs.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The third argument, 1e-14, is the tolerance passed to AreApproximatelyEqual.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        public override bool Equals(object other)
        {
            // "as" accepts derived instances too, so a subclass can equal a base instance; any
            // other type gives null and therefore false.
            ConventionalRoundElementSetup otherSetup = other as ConventionalRoundElementSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
