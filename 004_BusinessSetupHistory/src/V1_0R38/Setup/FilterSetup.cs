/*
 * Holds a filter type, lower and upper cutoff frequencies, a center frequency and the
 * HasTofdCustomization flag. Equals needs the type and the flag to match exactly. The three
 * frequencies need only match approximately, using the comparison helper's default tolerance
 * rather than BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        #region IEquatable
        public bool Equals(FilterSetup other)
        {
            // Check for null reference
            if (other is null) return false;

            // Check for same reference
            if (ReferenceEquals(this, other)) return true;

            return this.Type == other.Type &&
                   Comparison.AreApproximatelyEqual(this.LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(this.UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(this.CenterFreq, other.CenterFreq) &&
                   this.HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <summary>
        /// Arguments that are not a FilterSetup become null through as and compare false.
        /// </summary>
        public override bool Equals(object other) => Equals(other as FilterSetup);

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts from the type's underlying integer and folds in each field with
                // a multiply by 397 and an XOR. Unchecked lets the products wrap on overflow.
                var hashCode = (int)this.Type;
                hashCode = (hashCode * 397) ^ this.LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ this.UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ this.CenterFreq.GetHashCode();
                hashCode = (hashCode * 397) ^ this.HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }
        #endregion
    }
}
