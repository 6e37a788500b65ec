/*
 * Records the module and platform types and the serial number of the platform that created the
 * setup.
 */
using ModelSetupHistory.V1_0R21.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        public bool Equals(HardwareInformationSetup other)
        {
            // Only ModuleId and PlatformId take part in equality. CreationPlatformSerialNumber is
            // carried by Clone but never compared, so setups from different units with the same
            // hardware types are equal.
            return other != null && ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals uses.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId,
                CreationPlatformSerialNumber = CreationPlatformSerialNumber,
            };
        }
    }
}
