/*
 * Records module and platform identifiers plus the serial number of the platform that created the
 * setup, with value equality, hashing and copying.
 */
using System;
using ModelSetupHistory.V1_0R14.Setup.Enums;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;

        public PlatformType PlatformId;

        public string CreationPlatformSerialNumber;

        public bool Equals(HardwareInformationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // CreationPlatformSerialNumber is not compared, so setups from different units with
            // the same module and platform compare equal.
            return ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplies one enum hash by 397 and XORs in the other; unchecked lets the
                // product wrap instead of throwing in a checked build.
                return (ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode();
            }
        }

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
