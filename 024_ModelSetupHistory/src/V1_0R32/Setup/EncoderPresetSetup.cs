/*
 * Wraps a selected encoder preset ID, and two setups are equal only when their IDs match.
 */
using System;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;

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
        /// Internal, so it is callable from within this assembly; the copy carries the same
        /// PresetId value.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup()
            {
                PresetId = PresetId
            };
        }
    }
}
