/*
 * Records which module and platform type a setup belongs to, along with a serial number string.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        public bool Equals(HardwareInformationSetup other)
        {
            // Only ModuleId and PlatformId take part in equality; CreationPlatformSerialNumber is
            // carried along by Clone, but two setups with different serial numbers still compare
            // equal.
            return other != null && ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // The hash combines the same two fields that Equals uses, so equal objects hash alike.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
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
