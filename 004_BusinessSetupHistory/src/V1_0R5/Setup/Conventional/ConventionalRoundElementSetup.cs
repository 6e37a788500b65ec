/*
 * Holds the diameter of a round element; two elements are equal when their diameters agree within
 * 1e-14 according to the shared comparison helper.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        #region Implementation of IEquatable<ConventionalRoundElementSetup>

        /// <summary>
        /// Returns false for null and true for the same instance before comparing the diameter, so
        /// a null argument never reaches the helper.
        /// </summary>
        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalRoundElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
