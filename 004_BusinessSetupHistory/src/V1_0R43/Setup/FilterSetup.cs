/*
 * Filter settings made of a type, lower, upper and center frequencies and a customization flag,
 * with value equality.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class FilterSetup:IEquatable<FilterSetup> {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        public bool Equals(FilterSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Type and the flag must match exactly, while the three frequencies go through
            // Comparison.AreApproximatelyEqual. ContextGroupSetup calls this on its Filter field,
            // which it creates non-null.
            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) && 
                   Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) && 
                   HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other) {
            return Equals(other as FilterSetup);
        }

        /// <summary>
        /// Mixes the type, the raw hashes of the three frequencies and the flag with
        /// multiply-by-397 and XOR; unchecked makes overflow wrap.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hashCode = (int) Type;
                hashCode = (hashCode*397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode*397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode*397) ^ CenterFreq.GetHashCode();
                hashCode = (hashCode*397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }
    }
}
