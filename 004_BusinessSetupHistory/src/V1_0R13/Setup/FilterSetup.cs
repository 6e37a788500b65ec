/*
 * Holds a filter's type, lower, upper and center frequencies and a customization flag, and
 * compares two filters by value. The type and flag must match exactly, while the three frequencies
 * go through the approximate comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public Enums.FilterType Type;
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

            // No tolerance is passed here, unlike the 1e-14 in the counterbore and data area
            // comparisons, so the two-argument form of the comparison decides how close counts as
            // equal.
            return Type == other.Type
                && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
                && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
                && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
                && HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            // A null or other-typed argument becomes null through the as cast and yields false.
            return this.Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
