/*
 * Records which hardware module and platform a setup belongs to, with value equality over both
 * enums and a copy of them.
 */
using System;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Hardware information representation.
    /// </summary>
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        /// <summary>
        /// Hardware module identifier.
        /// </summary>
        public ModuleType ModuleId;

        /// <summary>
        /// Harware platform identifier.
        /// </summary>
        public PlatformType PlatformId;

        #region IEquatable (Automatically Generated)

        public bool Equals(HardwareInformationSetup other)
        {
            // A null argument gives false; there is no reference shortcut, so an instance still
            // equals itself by comparing both fields.
            if (other == null) { return false; }

            return ModuleId == other.ModuleId
                   && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Multiplies the module hash by 397 and XORs in the platform hash: hashes of 2 and 1
            // give 794 ^ 1 = 795.
            return (ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode();
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId
            };
        }
        #endregion
    }
}
