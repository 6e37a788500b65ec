/*
 * Wraps a single encoder preset ID. Equality compares only that ID. Clone is internal, so only
 * code in this assembly can call it, and it copies the ID into a new instance.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;

        #region IEquatable<EncoderPresetSetup> Members
        public bool Equals(EncoderPresetSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            if (PresetId != other.PresetId) return false;

            return true;
        }
        #endregion

        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup
            {
                PresetId = PresetId,
            };
        }
    }
}
