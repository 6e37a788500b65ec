/*
 * Holds one encoder preset choice, which is equal to another when PresetId matches.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        /// <summary>
        /// Only this typed overload compares PresetId, while object.Equals and GetHashCode stay
        /// reference-based.
        /// </summary>
        public bool Equals(EncoderPresetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (PresetId != other.PresetId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clone is internal, so only this assembly can copy a preset.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup()
            {
                PresetId = PresetId,
            };
        }
        public EncoderPresetId PresetId;
    }
}
