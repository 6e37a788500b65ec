/*
 * Holds a filter type, its lower, upper and center frequencies and a HasTofdCustomization flag,
 * with value equality over all five fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Type and the flag must match exactly, while the three frequencies go through
            // Comparison.AreApproximatelyEqual. Evaluation stops at the first false term.
            return Type == other.Type && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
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
