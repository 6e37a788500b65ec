/*
 * Holds six boolean switches, each false by default, that DeveloperSettings carries and serialises
 * with it. The class itself has only data and value equality.
 */
using System;

namespace Minoza.BusinessCore.DeveloperSettings
{
    /// <summary>
    /// Equals and GetHashCode compare the six flags, so two instances with the same flags are equal.
    /// </summary>
    public sealed class BusinessPipelineSettings : IEquatable<BusinessPipelineSettings>
    {
        public bool DisableSingleAScan { get; set; }
        public bool DisableSingleCScan { get; set; }
        public bool DisableMultiContextCScanEnvelope { get; set; }
        public bool DisableAScanFormations { get; set; }
        public bool DisableEncoderData { get; set; }
        public bool DisableHistoricalCScan { get; set; }

        public BusinessPipelineSettings()
        {

        }

        public bool Equals(BusinessPipelineSettings other)
        {
            // Null gives false before the reference check, so x.Equals(null) is false.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return DisableSingleAScan == other.DisableSingleAScan
                && DisableSingleCScan == other.DisableSingleCScan
                && DisableMultiContextCScanEnvelope == other.DisableMultiContextCScanEnvelope
                && DisableAScanFormations == other.DisableAScanFormations
                && DisableEncoderData == other.DisableEncoderData
                && DisableHistoricalCScan == other.DisableHistoricalCScan;
        }

        public override bool Equals(object obj)
        {
            // The as cast turns any other type into null, which the typed Equals reports as not
            // equal; the class is sealed, so no subclass can match.
            return Equals(obj as BusinessPipelineSettings);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications by 397 wrap on overflow instead of throwing. With
            // all flags false, each bool hashes to 0, so the result is 0.
            unchecked
            {
                var hashCode = DisableSingleAScan.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableSingleCScan.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableMultiContextCScanEnvelope.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableAScanFormations.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableEncoderData.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableHistoricalCScan.GetHashCode();
                return hashCode;
            }
        }
    }
}
