/*
 * Filter setup whose equality matches the filter type and TOFD flag exactly and the frequencies
 * within tolerance. Its hash mixes all five fields with the multiply-by-397, xor pattern.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup
{
    public class FilterSetup : IEquatable<FilterSetup>
    {
        #region Internal Variables

        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        #endregion

        #region IEquatable<FilterSetup> methods

        /// <summary>
        /// Null gives false. The filter type and the TOFD flag match exactly; the three frequencies
        /// match within tolerance.
        /// </summary>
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
                   Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                   HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            // "as" yields null for an argument that is not a FilterSetup, and the typed Equals
            // turns that null into false.
            return Equals(other as FilterSetup);
        }

        /// <summary>
        /// Unchecked lets the multiply-by-397 chain wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {   
                // Example: a Type whose enum value is 2 starts the hash at 2. The next step gives
                // 794 xor the lower cutoff's hash.
                var hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ CenterFreq.GetHashCode();
                // For a bool, GetHashCode gives 1 for true and 0 for false, so the flag only
                // changes the lowest bit.
                hashCode = (hashCode * 397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }
        #endregion
    }
}
