/*
 * Holds a round element's diameter, with equality decided solely by
 * Comparison.AreApproximatelyEqual on the two diameters at a tolerance of 1e-14.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        public bool Equals(ConventionalRoundElementSetup other)
        {
            // A null argument returns false before any diameter is read; the same instance returns
            // true without comparing.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return  Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalRoundElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
