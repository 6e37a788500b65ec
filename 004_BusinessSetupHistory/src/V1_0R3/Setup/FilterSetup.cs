using System;
using BusinessSetupHistory.V1_0R3.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    /// <summary>
    /// Filter band settings. Frequencies are in Hz.
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;
        /// <summary>
        ///     In Hz.
        /// </summary>
        public Double LowerCutoffFrequency;
        /// <summary>
        ///     In Hz.
        /// </summary>
        public Double UpperCutoffFrequency;

        /// <summary>
        /// The center frequency
        /// </summary>
        public Double CenterFreq;

        /// <summary>
        /// Flag indicating if it has Tofd Customization
        /// </summary>
        public bool HasTofdCustomization;

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> FilterSetup reference. </param>
        public bool Equals(FilterSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Type == other.Type &&
                Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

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
