/*
 * Holds two rates and an interleave flag and compares instances field by field. The rates match
 * when they lie within BusinessSetup.DoublePrecision of each other, and the flag must match
 * exactly.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public double Rate;
        public double AppliedRate;
        public bool InterleaveEnabled;

        /// <summary>
        /// A null argument gives false and the same instance gives true before any field is read.
        /// </summary>
        public bool Equals(AcquisitionSettingsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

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
