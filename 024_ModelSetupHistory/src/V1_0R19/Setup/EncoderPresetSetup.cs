/*
 * Stores which encoder preset is chosen. Two setups are equal when their PresetId values match,
 * and Clone copies that one value.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
    using ModelSetupHistory.V1_0R19.Setup.Enums;

    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;

        public bool Equals(EncoderPresetSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            if (PresetId != other.PresetId)
                return false;

            return true;
        }

        /// <summary>
        /// Internal, so only this assembly can copy a preset. The copy carries the single PresetId.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup
            {
                PresetId = PresetId
            };
        }
    }
}
