/*
 * Wraps a single encoder preset ID, compares it by value and copies it through an internal Clone.
 */
using ModelSetupHistory.V1_0R31.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;

        #region IEquatable implementation

        /// <summary>
        /// Only this typed overload compares by value; Equals(object) stays the inherited one. Null
        /// never matches.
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

        #endregion

        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup { PresetId = PresetId };
        }
    }
}
