using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    ///     Contains information about the scanner acquisition parameters
    /// </summary>
    public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
    {
        /// <summary>
        ///     Gets or sets the acquisition rate in hertz
        /// </summary>
        public double Rate;

        /// <summary>
        ///     Gets or sets the applied acquisition rate in hertz
        /// </summary>
        public double AppliedRate;

        /// <summary>
        ///     Gets or sets the status of the acquisition interleave
        /// </summary>
        public bool InterleaveEnabled;

        /// <summary>
        /// Both rates match within BusinessSetup.DoublePrecision, and the interleave flag must
        /// match exactly. A null argument is never equal.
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

        /// <summary>
        /// Null and objects that are not an AcquisitionSettingsSetup compare unequal through the
        /// typed overload.
        /// </summary>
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
