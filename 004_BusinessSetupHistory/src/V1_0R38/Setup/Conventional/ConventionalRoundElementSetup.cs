/*
 * Describes a round element by its diameter alone. Two elements are equal when their diameters
 * agree within a 1e-14 tolerance.
 */
using BaseUtil.Net.Math;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BusinessSetupHistory.V1_0R38.Setup.Conventional
{
    /// <summary>
    /// Silences a StyleCop spacing rule for this class and changes no behaviour.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1009:Closing parenthesis must be spaced correctly", Justification = "Reviewed. Suppression is OK here.")]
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

            // Diameter is the only compared field, so any extra state in a derived instance
            // admitted by the as-cast is ignored.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        public override bool Equals(object other)
        {
            var otherConventionalRoundElementSetup = other as ConventionalRoundElementSetup;
            // Anything that is null or not of this type yields false before the typed comparison
            // runs.
            return otherConventionalRoundElementSetup != null && Equals(otherConventionalRoundElementSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
