/*
 * Stores the diameter of a round transducer element; two elements are equal when their diameters
 * pass Comparison.AreApproximatelyEqual at a 1e-14 tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup.Conventional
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

            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        public override bool Equals(object other)
        {
            // Null or any other type fails the pattern match, so the result is false without
            // reaching the typed Equals.
            return (other is ConventionalRoundElementSetup setup) && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
