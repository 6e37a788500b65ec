/*
 * Holds a round element's diameter and offers typed and object equality that both end in one
 * tolerance check on Diameter.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.Conventional
{
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        /// <summary>
        /// Null yields false and the same reference yields true before Diameter is read.
        /// </summary>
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

            // Diameter alone decides equality, with a 1e-14 tolerance.
            return Diameter.AreApproximatelyEqual(other.Diameter, 1e-14);
        }

        public override bool Equals(object other)
        {
            // Null or a different type fails the pattern and returns false, so only another round
            // element reaches the typed Equals.
            return other is ConventionalRoundElementSetup elementSetup && Equals(elementSetup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
