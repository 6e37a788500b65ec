/*
 * Stores a filter's type, cutoff and center frequencies and the HasTofdCustomization flag,
 * comparing type and flag exactly and the frequencies within AreApproximatelyEqual's default
 * tolerance.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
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
            // Type is checked first, so filters of different types fail without any frequency
            // comparison.
            return Type == other.Type && LowerCutoffFrequency.AreApproximatelyEqual(other.LowerCutoffFrequency)
                                      && UpperCutoffFrequency.AreApproximatelyEqual(other.UpperCutoffFrequency)
                                      && CenterFreq.AreApproximatelyEqual(other.CenterFreq)
                                      && HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Int32) Type;
                // Each frequency contributes its exact double hash, combined with the running
                // value multiplied by 397 inside unchecked so overflow wraps.
                hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ CenterFreq.GetHashCode();
                hashCode = (hashCode * 397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }
    }
}
