/*
 * Describes the signal filter by type, lower and upper cutoff frequencies, center frequency and a
 * TOFD customization flag, with value equality over all five.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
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
            // Null gives false, and so does any non-FilterSetup passed through Equals(object).
            if (other == null)
				return false;

            if (ReferenceEquals(this, other))
				return true;

            // The three frequencies use the helper's default tolerance rather than
            // BusinessSetup.DoublePrecision. The type and the flag must match exactly.
            return Type == other.Type
                   && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
				   && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
				   && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
                   && HasTofdCustomization.Equals(other.HasTofdCustomization);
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
