/*
 * Describes a filter by type, lower, upper and center frequency and the HasTofdCustomization flag.
 * Type and the flag are compared exactly, and the three frequencies through the two-argument
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        #region Members

        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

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

            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                   HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <summary>
        /// Any argument that is not a FilterSetup becomes null through the as-cast and so compares
        /// false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        /// <summary>
        /// Folds the type and the four other fields into one value by multiplying by 397 and XORing
        /// in each field's hash. unchecked allows wrap-around.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ CenterFreq.GetHashCode();
                hashCode = (hashCode * 397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }

        #endregion
    }
}
