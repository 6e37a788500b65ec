/*
 * Wraps the chosen encoder preset so it can be compared by value and copied into a separate
 * instance.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        /// <summary>
        /// Specifies the selected encoder preset.
        /// </summary>
        public Enums.EncoderPresetId PresetId;

        /// <summary>
        /// Null gives false and the same reference gives true; otherwise two setups match exactly
        /// when their PresetId values are equal, since that is the only field.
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
        /// Copies the single field into a new instance, which then equals the original under Equals
        /// while remaining a separate object that can change on its own.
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
