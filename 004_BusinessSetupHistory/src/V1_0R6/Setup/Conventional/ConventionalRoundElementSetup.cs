/*
 * Holds a round element's diameter; equality is a single tolerance comparison of Diameter through
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter);
        }

        public override bool Equals(object other)
        {
            // as turns a null or differently typed argument into null, and the null test then
            // returns false without calling the typed Equals.
            var conventionalRoundElementSetup = other as ConventionalRoundElementSetup;

            return conventionalRoundElementSetup != null && Equals(conventionalRoundElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
