/*
 * Holds the diameter of a round transducer element. Two elements are equal when the diameters
 * agree within a 1e-14 tolerance through BaseUtil's Comparison helper.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup.Conventional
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
        /// A null or different-type argument fails the as cast and returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            ConventionalRoundElementSetup element;
            element = other as ConventionalRoundElementSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
