/*
 * Describes a signal filter by type, lower, upper and center frequencies, and a TOFD customization
 * flag. Frequencies are compared within the AreApproximatelyEqual default tolerance and the rest
 * exactly.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using Enums;
    using BaseUtil.Net.Math;

    public class FilterSetup : IEquatable<FilterSetup>
    {
        #region Members

        public FilterType Type;

        public double LowerCutoffFrequency;

        public double UpperCutoffFrequency;

        public double CenterFreq;

        public bool HasTofdCustomization;
        #endregion Members

        #region IEquatable
        public bool Equals(FilterSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Type must match before any frequency is examined. Each frequency then passes only if
            // it lies within tolerance of its counterpart.
            return this.Type == other.Type &&
              this.LowerCutoffFrequency.AreApproximatelyEqual(other.LowerCutoffFrequency) &&
              this.UpperCutoffFrequency.AreApproximatelyEqual(other.UpperCutoffFrequency) &&
              this.CenterFreq.AreApproximatelyEqual(other.CenterFreq) &&
              this.HasTofdCustomization.Equals(other.HasTofdCustomization);
        }



        /// <summary>
        /// as yields null for null or another type, and the typed Equals returns false for null.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            return ((((((((int)Type * 397) ^ LowerCutoffFrequency.GetHashCode()) * 397) ^ UpperCutoffFrequency.GetHashCode()) * 397) ^ CenterFreq.GetHashCode()) * 397) ^ HasTofdCustomization.GetHashCode();
        }
        #endregion IEquatable
    }
}
