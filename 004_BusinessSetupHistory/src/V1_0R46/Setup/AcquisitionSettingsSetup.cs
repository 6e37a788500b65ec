/*
 * Holds the acquisition rate, the applied rate and the interleave flag of a setup, and gives them
 * value equality: both rates must match within a 1e-14 tolerance and the flag must match exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public double Rate;
        public double AppliedRate;
        public bool InterleaveEnabled;

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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

            // The rates go through the approximate comparison, so tiny floating point differences
            // left by arithmetic or XML round trips do not break equality.
            return Comparison.AreApproximatelyEqual(Rate, other.Rate, 1e-14) &&
                   Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, 1e-14) &&
                   InterleaveEnabled == other.InterleaveEnabled;
        }

        public override bool Equals(object other)
        {
            var p = other as AcquisitionSettingsSetup;
            // An argument of another type casts to null, so the typed overload returns false for
            // it.
            return Equals(p);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
