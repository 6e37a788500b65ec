/*
 * Records a module type, a platform type and a serial number, and provides equality, hashing and a
 * copy.
 */
using System;
using ModelSetupHistory.V1_0R23.Setup.Enums;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        public bool Equals(HardwareInformationSetup other)
        {
            // Only ModuleId and PlatformId are compared. Two setups that differ only in
            // CreationPlatformSerialNumber are therefore equal.
            return other != null && ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal setups get equal hashes.
            // unchecked lets the multiply by 397 wrap instead of throwing in a checked build.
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
