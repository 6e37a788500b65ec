/*
 * Records the module and platform types and gives them value equality, a hash and a copy.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;

        public bool Equals(HardwareInformationSetup other)
        {
            return other != null && ModuleId == other.ModuleId
                && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Example: a module hashing to 1 and a platform hashing to 2 give 1*397 ^ 2 = 399.
            return (ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode();
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup { ModuleId = ModuleId, PlatformId = PlatformId };
        }
    }
}
