/*
 * Describes a filter by its type, its lower, upper and center frequencies and the
 * HasTofdCustomization flag, with value equality.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;

        public double LowerCutoffFrequency;

        public double UpperCutoffFrequency;

        public double CenterFreq;

        public bool HasTofdCustomization;

        #region Equality and hashing

        public bool Equals(FilterSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The three frequencies go through Comparison.AreApproximatelyEqual without an
            // explicit tolerance, so its default applies rather than the 1e-14 used elsewhere.
            // Type and the flag must match exactly.
            return
                Type == other.Type &&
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

        #endregion
    }
}
