/*
 * Describes a signal filter by type, lower, upper and center frequencies, and a TOFD customization
 * flag. Equality matches the type and the flag exactly and the three frequencies through
 * Comparison.AreApproximatelyEqual at its default tolerance. GetHashCode mixes all five fields
 * with multiplier 397 in unchecked arithmetic.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        public bool Equals(FilterSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The exact enum check runs first, so a type mismatch returns before any
            // floating-point comparison is made.
            return Type == other.Type
                   && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
                   && HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            // A null argument, or one that is not a FilterSetup, becomes null under the as cast
            // and compares unequal.
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The enum's integer value seeds the hash, and each later field is folded in by
                // multiply-then-XOR, so overflow wraps silently.
                int hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ CenterFreq.GetHashCode();
                hashCode = (hashCode * 397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }
    }
}
