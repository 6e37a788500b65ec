/*
 * Holds acquisition rate values and an interleave flag, and defines value equality over them. The
 * rates are compared within BusinessSetup.DoublePrecision and the flag exactly. BusinessSetup
 * compares its AcquisitionSettingsSetup field through this Equals.
 */
#region

using System;
using BaseUtil.Net.Math;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// AcquisitionSettingsSetup Class
    /// </summary>
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public double Rate;
        public double AppliedRate;
        public bool InterleaveEnabled;
        #region Public Methods and Operators

        /// <summary>
        ///     Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(AcquisitionSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The same instance short-circuits to true. Otherwise every field must match, with
            // both rates compared within a 1e-14 tolerance rather than exactly.
            return ReferenceEquals(this, other) || (
                Comparison.AreApproximatelyEqual(Rate, other.Rate, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, BusinessSetup.DoublePrecision)
                && InterleaveEnabled == other.InterleaveEnabled);

        }

        public override bool Equals(object other)
        {
            return Equals(other as AcquisitionSettingsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
