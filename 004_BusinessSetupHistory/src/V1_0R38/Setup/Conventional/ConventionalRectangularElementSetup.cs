/*
 * Describes a rectangular element by its length and width. Two elements are equal when both
 * dimensions agree within a 1e-14 tolerance.
 */
using BaseUtil.Net.Math;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BusinessSetupHistory.V1_0R38.Setup.Conventional
{
    /// <summary>
    /// Silences a StyleCop spacing rule about closing parentheses for this class and has no effect
    /// on behaviour.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1009:Closing parenthesis must be spaced correctly", Justification = "Reviewed. Suppression is OK here.")]
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;
        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both dimensions must agree, and the && stops at a length mismatch.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }


        public override bool Equals(object other)
        {
            var otherConventionalRectangularElementSetup = other as ConventionalRectangularElementSetup;
            // Null and other types fail the as-cast and return false without reaching the typed
            // overload.
            return otherConventionalRectangularElementSetup != null && Equals(otherConventionalRectangularElementSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
