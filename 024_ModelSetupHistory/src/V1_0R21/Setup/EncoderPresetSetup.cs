/*
 * Records which encoder preset is selected. Equality compares only PresetId, and Clone, which is
 * internal to the assembly, copies it. With no Equals(object) override, untyped comparisons fall
 * back to reference equality.
 */
using ModelSetupHistory.V1_0R21.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R21.Setup
{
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

        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup
            {
                PresetId = PresetId,
            };
        }
    }
}
