/*
 * Records the module, the platform and the serial number of the creating platform; equality and
 * hashing use only the module and platform.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        #region EqualityComparison

        public bool Equals(HardwareInformationSetup other)
        {
            // CreationPlatformSerialNumber is left out, so setups created on different units of
            // the same module and platform compare equal.
            return other != null && ModuleId == other.ModuleId
                && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Combines the two enum hashes to match Equals. unchecked lets the multiplication by
            // 397 wrap instead of throwing in a checked build.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        #endregion

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup()
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId,
                CreationPlatformSerialNumber = CreationPlatformSerialNumber
            };
        }
    }
}
