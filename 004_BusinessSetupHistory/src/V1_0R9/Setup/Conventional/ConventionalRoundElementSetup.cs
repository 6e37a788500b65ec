/*
 * Holds a round element's diameter and compares two setups by approximate diameter only.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.Conventional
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

            // The null and same-instance cases return early, so this line only sees a distinct,
            // non-null setup, reached directly or through Equals(object) after its type check.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter);
        }

        public override bool Equals(object other)
        {
            var instance = other as ConventionalRoundElementSetup;
            return instance != null && Equals(instance);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
