/*
 * Holds two acquisition rates and an interleave flag with value equality. The typed Equals does
 * the work, and the object overload routes to it through an as cast, so null or any other type
 * compares unequal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    /// <summary>
    /// Both rates are compared within BusinessSetup.DoublePrecision. InterleaveEnabled must match
    /// exactly.
    /// </summary>
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public double Rate;
        /// <summary>
        /// Stored apart from Rate, and both rates must match for two settings to be equal.
        /// </summary>
        public double AppliedRate;
        public bool InterleaveEnabled;

        public bool Equals(AcquisitionSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // All three terms must hold, and the first false one ends the check.
            return ((((Comparison.AreApproximatelyEqual(Rate, other.Rate, BusinessSetup.DoublePrecision) && Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, BusinessSetup.DoublePrecision)) && (InterleaveEnabled == other.InterleaveEnabled))));
        }

        public override bool Equals(object other)
        {
            return Equals(other as AcquisitionSettingsSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
