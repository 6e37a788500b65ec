/*
 * Holds the diameter of a round transducer element. Two elements count as equal when their
 * diameters are approximately equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup.Conventional
{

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

            // The diameter is compared with Comparison.AreApproximatelyEqual using its default
            // arguments, not with ==.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter);
        }

        public override bool Equals(Object other)
        {
            var otherConventionalRoundElementSetup = other as ConventionalRoundElementSetup;
            // Null or another type returns false here, without reaching the typed overload.
            return otherConventionalRoundElementSetup != null && Equals(otherConventionalRoundElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
