/*
 * Describes the signal filter by its type, lower, upper and center frequencies and a TOFD
 * customization flag. Equals matches the type and flag exactly and the three frequencies with a
 * tolerance. GetHashCode folds in every field using multiply-by-397-then-XOR.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class FilterSetup : IEquatable<FilterSetup>
    {
        [XmlAttribute]
        public FilterType Type;

        [XmlAttribute]
        public double LowerCutoffFrequency;

        [XmlAttribute]
        public double UpperCutoffFrequency;

        [XmlAttribute]
        public double CenterFreq;

        [XmlAttribute]
        public bool HasTofdCustomization;

        /// <summary>
        /// ContextGroupSetup.Equals passes the other group's filter here, so a null argument
        /// returns false rather than throwing.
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
            return this.Type == other.Type
                   && Comparison.AreApproximatelyEqual(LowerCutoffFrequency,other.LowerCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
                   && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
                   && HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The enum's underlying value seeds the hash, then double.GetHashCode mixes in
                // each frequency's exact value. Unchecked lets the products wrap.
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
