/*
 * Holds the module and platform types plus the serial number of the creating platform.
 */
using System;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        #region Fields

        public ModuleType ModuleId;
        public PlatformType PlatformId;
        /// <summary>
        /// Left out of Equals and the hash, so setups that differ only in this serial number
        /// compare equal; Clone still copies it.
        /// </summary>
        public string CreationPlatformSerialNumber;

        #endregion Fields

        #region Methods

        public bool Equals(HardwareInformationSetup other)
        {
            return other != null && ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Multiplies the module hash by 397 and xors in the platform hash; for example, hashes
            // 2 and 3 give 794 ^ 3 = 793.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId,
                CreationPlatformSerialNumber = CreationPlatformSerialNumber
            };
        }

        #endregion Methods
    }
}
