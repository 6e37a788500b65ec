/*
 * Stores a round element's diameter. Two elements are equal when they are the same instance or
 * when their diameters agree within 1e-14 under AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.Conventional
{
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other == null)
                return false;

            // No operator is overloaded, so == compares references here and acts as a shortcut
            // before the numeric check.
            if (this == other)
                return true;

            return Diameter.AreApproximatelyEqual(other.Diameter, 1e-14);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalRoundElementSetup otherRoundSetup && Equals(otherRoundSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
