/*
 * Holds filter settings: a filter type, lower, upper and center frequencies and a TOFD
 * customization flag, with value equality.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create the Filter setup element
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        #region IEquatable implementation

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
            // The three frequencies use the Comparison overload without a tolerance argument, so
            // they follow that method's default rather than the 1e-14 passed elsewhere in these
            // setups; Type and HasTofdCustomization must match exactly.
            return
                Type.Equals(other.Type) &&
                Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <summary>
        /// An argument of any other type becomes null through as and compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
        #endregion
    }
}
