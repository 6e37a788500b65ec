using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Filter setup.
    /// </summary>
    public class FilterSetup : System.IEquatable<FilterSetup>
    {
        /// <summary>
        /// Gets or sets the type of filter.
        /// </summary>
        public FilterType Type;

        /// <summary>
        /// Gets or sets the lower cutoff frequency.
        /// </summary>
        public double LowerCutoffFrequency;

        /// <summary>
        /// Gets or sets the upper cutoff frequency.
        /// </summary>
        public double UpperCutoffFrequency;

        public double CenterFreq;
        public bool HasTofdCustomization;

        public bool Equals(FilterSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The frequencies use the two-argument Comparison overload. They are matched with that
            // library's default tolerance rather than BusinessSetup.DoublePrecision.
            // HasTofdCustomization must match exactly.
            return Type == other.Type &&
                Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other) { return Equals(other as FilterSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
