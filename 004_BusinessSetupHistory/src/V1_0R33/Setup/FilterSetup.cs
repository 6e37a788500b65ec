#region

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// Filter class
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
        #region Public Fields

        /// <summary>
        /// Filter Type
        /// </summary>
        public FilterType Type;

        /// <summary>
        /// Lower cutoff frequency (MHz)
        /// </summary>
        public double LowerCutoffFrequency;

        /// <summary>
        /// Upper cutoff frequency (MHz)
        /// </summary>
        public double UpperCutoffFrequency;

        /// <summary>
        /// Center freq cutoff frequency (MHz)
        /// </summary>
        public double CenterFreq;

        public bool HasTofdCustomization;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(FilterSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Type and the TOFD flag must match exactly. The cutoff and center frequencies in MHz
            // use the Comparison default tolerance. They are compared whatever the Type, so an
            // unused frequency still counts.
            return ReferenceEquals(this, other) || (Type == other.Type
                                                    && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
                                                    && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
                                                    && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
                                                    && HasTofdCustomization.Equals(other.HasTofdCustomization));
        }

        public override bool Equals(object other)
        {
            // Null or any other type fails the as cast and compares unequal.
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
