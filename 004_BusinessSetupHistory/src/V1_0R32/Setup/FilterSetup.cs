/*
 * Holds one filter's type, its lower, upper and center frequencies and a customization flag, and
 * decides equality field by field. The three frequencies are matched with the library's
 * approximate comparison rather than exact double equality, and the type and flag must match
 * exactly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup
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

            // The frequencies use the two-argument overload, so the library's default tolerance
            // applies here rather than the explicit 1E-14 that most sibling classes pass.
            return (Type == other.Type)
                   && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
                   && HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            // A null or an object of another type turns into null through the as cast, and the
            // null check in Equals(FilterSetup) then returns false.
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()    
        {
            return base.GetHashCode();
        }
    }
}
