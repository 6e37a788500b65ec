/*
 * Describes a signal filter: its type, lower and upper cutoff frequencies, centre frequency and a
 * TOFD customization flag. Equals compares the type and the flag exactly and the three frequencies
 * within the default tolerance of Comparison.AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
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

            // A single mismatch makes the result false. For example, two band filters of the same
            // type whose CenterFreq values differ beyond the tolerance are unequal.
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
