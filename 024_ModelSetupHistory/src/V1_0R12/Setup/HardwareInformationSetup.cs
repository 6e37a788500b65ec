/*
 * Records the module and platform kinds of the hardware, with value equality, a hash over both
 * fields and a copy.
 */
using System;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;

        public bool Equals(HardwareInformationSetup other)
        {
            // Null gives false. Without a same-reference shortcut both fields are still compared,
            // and the result is the same.
            return other != null && ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId
            };
        }
    }
}
