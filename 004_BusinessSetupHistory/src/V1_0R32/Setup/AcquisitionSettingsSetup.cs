/*
 * Holds the acquisition rate, the applied rate and the interleave flag, and compares two such
 * setups by value so that a containing BusinessSetup can tell whether its acquisition settings
 * changed.
 */
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R32.Setup
{
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public double Rate;
        public double AppliedRate;
        public bool InterleaveEnabled;

        public bool Equals(AcquisitionSettingsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Both rates must match within BusinessSetup.DoublePrecision, passed as the tolerance
            // argument, while the interleave flag must match exactly.
            return (Comparison.AreApproximatelyEqual(this.Rate, other.Rate, BusinessSetup.DoublePrecision))
                   && (Comparison.AreApproximatelyEqual(this.AppliedRate, other.AppliedRate, BusinessSetup.DoublePrecision))
                   && (this.InterleaveEnabled == other.InterleaveEnabled);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as AcquisitionSettingsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
