/*
 * Wraps a single encoder preset identifier; two setups are equal exactly when their identifiers
 * match, and Clone copies that identifier.
 */
using System;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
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
        /// Internal, so copies can be made only from within this assembly.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup
            {
                PresetId = PresetId,
            };
        }
    }
}
