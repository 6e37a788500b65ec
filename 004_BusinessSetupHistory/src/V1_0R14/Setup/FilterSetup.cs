/*
 * Describes a filter by type, lower, upper and center frequencies, and a TOFD customization flag.
 * ContextGroupSetup.Equals relies on it through its Filter field.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class FilterSetup:System.IEquatable<FilterSetup>
    {
        #region Fields

        public FilterType Type;

        public double LowerCutoffFrequency;

        public double UpperCutoffFrequency;

        public double CenterFreq;

        public bool HasTofdCustomization;

        #endregion

        #region IEquatable Implement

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

            // The three frequencies use Comparison's default tolerance rather than
            // BusinessSetup.DoublePrecision, which the other setup classes pass explicitly. Type
            // and flag must match exactly.
            return Type == other.Type && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
                && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
                && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) && HasTofdCustomization.Equals(other.HasTofdCustomization);
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion
    }
}
