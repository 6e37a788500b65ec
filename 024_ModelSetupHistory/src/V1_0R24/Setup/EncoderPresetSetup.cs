/*
 * Holds one encoder preset id; two setups are equal when their ids match.
 */
using System;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        #region Fields

        public EncoderPresetId PresetId;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Only this typed overload compares ids; Equals(object) and GetHashCode are not
        /// overridden, so they use reference identity.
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
        /// Internal, so copies can be made only from within this assembly.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            EncoderPresetSetup clone = new EncoderPresetSetup
            {
                PresetId = PresetId,
            };
            return clone;
        }

        #endregion Methods
    }
}
