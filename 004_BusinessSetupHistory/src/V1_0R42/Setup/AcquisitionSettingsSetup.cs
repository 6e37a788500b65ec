/*
 * Holds the acquisition rate, the applied rate and the interleave flag, and defines value equality
 * over them. Both rates must match within BusinessSetup.DoublePrecision and the flag must match
 * exactly.
 */
using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R42.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public double Rate;
        public double AppliedRate;
        public bool InterleaveEnabled;

        /// <summary>
        /// Returns false for null and true for the same instance before any field is read, so
        /// comparing an object with itself skips the tolerance checks.
        /// </summary>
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

            return Comparison.AreApproximatelyEqual(Rate, other.Rate, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, BusinessSetup.DoublePrecision) &&
                   InterleaveEnabled == other.InterleaveEnabled;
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
