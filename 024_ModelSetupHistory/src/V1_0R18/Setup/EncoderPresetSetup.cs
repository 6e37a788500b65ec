/*
 * Wraps the selected encoder preset ID. The typed Equals compares only that ID, and Clone copies
 * it into a new instance.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup
{
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        /// <summary>
        /// The current preset ID 
        /// </summary>
        public EncoderPresetId PresetId;

        /// <summary>
        /// There is no Equals(object) override, so ModelSetup calls this typed overload directly to
        /// compare presets.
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
        /// Clone is internal, so it can only be called from inside this assembly, as
        /// ModelSetup.Clone does.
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
