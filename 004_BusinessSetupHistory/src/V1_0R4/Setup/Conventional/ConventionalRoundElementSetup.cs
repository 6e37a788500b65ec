/*
 * Holds a round element's diameter, and treats two instances as equal when their diameters agree
 * within the 1e-14 tolerance passed to Comparison.AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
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

        /// <summary>
        /// A null argument, or one of another type such as a rectangular element setup, yields
        /// false.
        /// </summary>
        public override bool Equals(object other)
        {
            var o = other as ConventionalRoundElementSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
