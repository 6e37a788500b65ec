using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Defines the context filter
    /// </summary>
    public class FilterSetup : System.IEquatable<FilterSetup>
    {
        /// <summary>
        /// <para></para>
        /// Filter type. <para></para>
        /// </summary>
        public FilterType Type;
        
        /// <summary>
        /// <para></para>
        /// Low-cutoff frequency value. <para></para>
        /// </summary>
        public double LowerCutoffFrequency;
        
        /// <summary>
        /// <para></para>
        /// High-cutoff frequency value. <para></para>
        /// </summary>
        public double UpperCutoffFrequency;
        
        /// <summary>
        /// <para></para>
        /// Band-Pass Filter transmission window center frequency. <para></para>
        /// </summary>
        public double CenterFreq;
        
        /// <summary>
        /// <para></para>
        /// TOFD Customization if phy does automatic processing. <para></para>
        /// </summary>
        public bool HasTofdCustomization;

        public bool Equals(FilterSetup other)
        { 
            if (other == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The three frequencies use Comparison's default tolerance. The type and the TOFD flag
            // must match exactly.
            return Type == other.Type &&
                Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <summary>
        /// Anything that is not a FilterSetup compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                var hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ CenterFreq.GetHashCode();
                hashCode = (hashCode * 397) ^ HasTofdCustomization.GetHashCode();
                return hashCode;
            }
        }
    }
}
