/*
 * Describes a signal filter by type, cutoff and center frequencies and a TOFD flag. Equals matches
 * the frequencies approximately and the type and flag exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        #region IEquatable Members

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

            return Type == other.Type &&
                   LowerCutoffFrequency.AreApproximatelyEqual(other.LowerCutoffFrequency) &&
                   UpperCutoffFrequency.AreApproximatelyEqual(other.UpperCutoffFrequency) &&
                   CenterFreq.AreApproximatelyEqual(other.CenterFreq) &&
                   HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ CenterFreq.GetHashCode();
                hashCode = (hashCode * 397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }

        #endregion IEquatable Members
    }
}
