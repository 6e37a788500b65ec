/*
 * Holds a round element's diameter, and treats two elements as equal when their diameters match
 * within a fixed 1e-14 tolerance.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using System;

    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The same reference returns true before the numeric check runs.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            const double tolerance = 0.00000000000001;

            return Comparison.AreApproximatelyEqual(this.Diameter, other.Diameter, tolerance);
        }

        public override bool Equals(object other)
        {
            // Null and other types fail the pattern test and give false without reaching the typed
            // Equals.
            return other is ConventionalRoundElementSetup elementSetup && this.Equals(elementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
