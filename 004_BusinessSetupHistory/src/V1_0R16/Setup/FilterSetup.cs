/*
 * Holds a filter type, lower, upper and center frequencies, and the HasTofdCustomization flag. Two
 * filters are equal when the frequencies agree within Comparison's default tolerance and the other
 * fields match exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R16.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        /// <summary>
        /// The three frequency calls pass no tolerance, so they use whatever default the BaseUtil
        /// overload applies, not the 1E-14 used by most of these setups.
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

            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(LowerCutoffFrequency,
                       other.LowerCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(UpperCutoffFrequency,
                       other.UpperCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(CenterFreq,
                       other.CenterFreq) &&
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
