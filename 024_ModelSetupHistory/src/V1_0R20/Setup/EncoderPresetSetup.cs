/*
 * Holds only the selected encoder preset ID. Equals compares that ID, and Clone, which is internal
 * to the assembly, copies it.
 */
using System;
using ModelSetupHistory.V1_0R20.Setup.Enums;

namespace ModelSetupHistory.V1_0R20.Setup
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

            if(PresetId != other.PresetId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ModelSetup.Clone calls this only when its EncoderPresetSetup is non-null.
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
