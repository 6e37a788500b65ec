/*
 * Wraps the selected encoder preset identifier, with typed equality that compares only that
 * identifier and a copy method.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class EncoderPresetSetup : System.IEquatable<EncoderPresetSetup>
    {
        public //RW
        EncoderPresetId PresetId;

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

            if (this.PresetId != other.PresetId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Internal, so only this assembly copies it; ModelSetup.Clone calls it when copying the
        /// whole setup.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup
                {
                    PresetId = this.PresetId
                };
        }
    }
}
