using System;
using BusinessSetupHistory.V1_0R7.Setup.Enums;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Defines filter type used in data acquisition.
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
        /// <summary>
        /// Gets or sets the filter type
        /// </summary>
        public FilterType Type;

        /// <summary>
        /// Gets or sets the lower cutoff frequency in hertz
        /// </summary>
        public double LowerCutoffFrequency;

        /// <summary>
        /// Gets or sets the upper cutoff frequency in hertz
        /// </summary>
        public double UpperCutoffFrequency;

        /// <summary>
        /// Gets or sets the center frequency in hertz
        /// </summary>
        public double CenterFreq;

        /// <summary>
        /// Gets or sets if filter customization is defined or not
        /// </summary>
        public bool HasTofdCustomization;

        /// <inheritdoc />
        public bool Equals(FilterSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The frequencies use the two-argument overload instead of
            // BusinessSetup.DoublePrecision, so their tolerance is that overload's own. The type
            // and the customization flag must match exactly.
            return Type == other.Type &&
                Math.Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                Math.Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                Math.Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Objects that are not a FilterSetup become null and compare unequal.
            return Equals(other as FilterSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
