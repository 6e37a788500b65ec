using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// Inspection setup raw data: FilterSetup
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
        /// <summary>
        /// The type of the filter
        /// </summary>
        public FilterType Type;

        /// <summary>
        /// The lower cutoff frequency (the higher frequency at which the filter will allow the signal to pass). Applicable only when type = "LowPass"
        /// </summary>
        public double LowerCutoffFrequency;

        /// <summary>
        /// The upper cutoff frequency (the lower frequency at which the filter will allow the signal to pass). Applicable only when type = "HighPass"
        /// </summary>
        public double UpperCutoffFrequency;

        // --Start New set of properties for Bandpass filter--

        /// <summary>
        /// The Center frequency of the bandpass filter.
        /// </summary>
        public double CenterFreq;
        public bool HasTofdCustomization;

        /// <summary>
        /// All cutoff and center frequencies are compared whatever the filter Type, so a change to
        /// a field the type does not use still counts as a difference. Frequencies use the default
        /// tolerance of Comparison.AreApproximatelyEqual.
        /// </summary>
        public bool Equals(FilterSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                this.Type == other.Type &&
                Comparison.AreApproximatelyEqual(this.LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(this.UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                this.HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <summary>
        /// The as-cast lets derived instances compare; null or any other type yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
