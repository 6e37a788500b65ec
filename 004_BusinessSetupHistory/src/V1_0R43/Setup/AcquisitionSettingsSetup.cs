/*
 * Holds two rate values and an interleave flag and gives them value equality, so two acquisition
 * setups can be compared field by field: the rates approximately, the flag exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public double Rate;
        public double AppliedRate;
        public bool InterleaveEnabled;

        #region Equals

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

            // Both rates pass 1e-14 as the tolerance to Comparison.AreApproximatelyEqual, the flag
            // must match exactly, and the && chain stops at the first mismatch.
            return Comparison.AreApproximatelyEqual(Rate, other.Rate, 1e-14)
                && Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, 1e-14)
                && InterleaveEnabled == other.InterleaveEnabled;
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
