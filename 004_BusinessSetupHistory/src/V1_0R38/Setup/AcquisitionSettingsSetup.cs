/*
 * Keeps the requested and applied acquisition rates and the interleave flag. Two setups are equal
 * when both rates agree within a 1e-14 tolerance and the flags match.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// This class holds values for the Acquisition Rate and Interleave settings
    /// </summary>
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        public bool Equals(AcquisitionSettingsSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Comparison.AreApproximatelyEqual(Rate, other.Rate, 1e-14) &&
                   Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, 1e-14) &&
                   InterleaveEnabled == other.InterleaveEnabled;
        }

        public override bool Equals(Object other)
        {
            // A null or non-matching object becomes null through the as-cast and is then rejected
            // by the ReferenceEquals check in the typed overload.
            return Equals(other as AcquisitionSettingsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public double Rate;
        public double AppliedRate;
        public bool InterleaveEnabled;
    }
}
