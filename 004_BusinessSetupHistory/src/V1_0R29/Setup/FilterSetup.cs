/*
 * Holds a filter type, three frequencies and a TOFD customization flag. Two filters are equal when
 * the type and flag match exactly and the frequencies match approximately.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup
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

            // The frequencies use the two-argument AreApproximatelyEqual overload rather than an
            // explicit tolerance, while Type and HasTofdCustomization must match exactly.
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
