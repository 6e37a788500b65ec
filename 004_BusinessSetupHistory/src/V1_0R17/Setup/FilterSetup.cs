using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// Receiver filter: a predefined type plus cutoff and center frequencies.
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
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

            // The three frequencies use the library's default tolerance, not DoublePrecision.
            // HasTofdCustomization takes part, so two filters with identical frequencies differ if
            // only this flag differs.
            return Type == other.Type &&
                LowerCutoffFrequency.AreApproximatelyEqual(other.LowerCutoffFrequency) &&
                UpperCutoffFrequency.AreApproximatelyEqual(other.UpperCutoffFrequency) &&
                CenterFreq.AreApproximatelyEqual(other.CenterFreq) &&
                HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            // Non-FilterSetup arguments compare unequal.
            return this.Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the Filter types which is a collection of pre-defined high/low cut-off filter types
        /// </summary>
        public Enums.FilterType Type;

        /// <summary>
        /// Gets or sets the Filter Low Cut off frequency
        /// </summary>
        public double LowerCutoffFrequency;

        /// <summary>
        /// Gets or sets the Filter High Cut off frequency
        /// </summary>
        public double UpperCutoffFrequency;

        /// <summary>
        /// Gets or sets the Filter Center frequency
        /// </summary>
        public double CenterFreq;
        
        /// <summary>
        /// In FiaPro V1, we are able to config the Filter selection from the Ultrasound Configuration Page, 
        /// that is why we touched the Business Setup, to help us during migrations. 
        /// This TOFD customization has no any relation with the business itself, 
        /// but we need to address the commitment made to the customer in order to deliver the v1 on time. 
        /// This means that for v2 we have to carefully decide what should we do with this flag.
        /// </summary>
        public bool HasTofdCustomization;
    }
}
