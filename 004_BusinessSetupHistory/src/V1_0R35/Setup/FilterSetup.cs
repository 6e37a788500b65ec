/*
 * Holds a filter's type, its cutoff and center frequencies and a TOFD customization flag. Its
 * equality allows small differences in the frequencies.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public BusinessSetupHistory.V1_0R35.Setup.Enums.FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        public bool Equals(FilterSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The three frequencies use the overload without an explicit tolerance, not the 1e-14
            // that most setups here use. Type and HasTofdCustomization must match exactly.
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
