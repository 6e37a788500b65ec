/*
 * Describes a filter by its type, lower and upper cutoffs, center frequency and a
 * HasTofdCustomization flag, with value equality in which type and flag must match exactly and the
 * three frequencies only approximately.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup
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
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Frequencies go through approximate comparison rather than ==, so values that differ
            // only within its tolerance still count as equal.
            bool isEqual = Type == other.Type &&
                           Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                           Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                           Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                           HasTofdCustomization.Equals(other.HasTofdCustomization);
            
            return isEqual;
        }

        public override bool Equals(object other)
        {
            // An argument that is not a FilterSetup becomes null through as, and Equals then
            // returns false.
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets hashCode * 397 wrap on overflow rather than throw, even in a checked
            // build, and each step folds one more field into the running value.
            unchecked
            {
                var hashCode = (int) Type;
                hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode*397) ^ CenterFreq.GetHashCode();
                hashCode = (hashCode*397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }
    }
}
