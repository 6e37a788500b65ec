using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// This class describes a <see cref="FilterSetup"/> .
    /// </summary>
    public class FilterSetup : System.IEquatable<FilterSetup>
    {
        /// <summary>
        /// Get the filter type.
        /// </summary>
        public FilterType Type;

        /// <summary>
        /// Get the lower cutoff frequency in MHz.
        /// </summary>
        public double LowerCutoffFrequency;

        /// <summary>
        /// Get the upper cutoff frequency in MHz.
        /// </summary>
        public double UpperCutoffFrequency;

        /// <summary>
        /// Filter center frequency(MHz)
        /// Initial value: 5(MHz)
        /// Restrictions: [0.5 : 25](MHz)
        /// </summary>
        public double CenterFreq;

        /// <summary>
        /// This member is set when the filter is customized for TouchOFD acquisition.
        /// In such case, it should be taken in account by the app since the regular filter settings do not apply.
        /// </summary>
        public bool HasTofdCustomization;

        /// <inheritdoc />
        public bool Equals(FilterSetup other)
        {
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // These frequency comparisons pass no tolerance, so the library's default applies
            // instead of BusinessSetup.DoublePrecision. HasTofdCustomization must match exactly,
            // because when it is set the regular filter settings do not apply.
            return Type == other.Type
                   && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
                   && HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or an object of another type becomes null here and gives false.
            return Equals(other as FilterSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
