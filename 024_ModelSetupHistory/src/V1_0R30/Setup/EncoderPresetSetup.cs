/*
 * Wraps a single encoder preset id, compared by the typed Equals and copied by a Clone visible
 * only inside the assembly.
 */
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;
        
        /// <summary>
        /// Only calls typed as EncoderPresetSetup compare PresetId; Equals(object) and GetHashCode
        /// stay the inherited reference-based versions.
        /// </summary>
        public bool Equals(EncoderPresetSetup other)
        {
            if (other == null) return false;
            if (this == other) return true;

            if (PresetId != other.PresetId)
                return false;

            return true;
        }

        internal EncoderPresetSetup Clone() => new EncoderPresetSetup
        {
            PresetId = PresetId
        };
    }
}
