/*
 * Describes a filter by its type, its lower, upper and center frequencies, and a customization
 * flag. Type and flag must match exactly, and the frequencies approximately.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class FilterSetup : IEquatable<FilterSetup>
	{
		public FilterType Type;
		public double LowerCutoffFrequency;
		public double UpperCutoffFrequency;
		public double CenterFreq;
		public bool   HasTofdCustomization;

		public bool Equals(FilterSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// No tolerance is passed here, so the three frequencies use the helper's default
			// tolerance instead of 1e-14.
			return Type == other.Type
			       && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
			       && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
			       && Comparison.AreApproximatelyEqual(CenterFreq,           other.CenterFreq)
			       && HasTofdCustomization.Equals(other.HasTofdCustomization);
		}

		public override bool Equals(object other) => Equals(other as FilterSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
