/*
 * Records the module and platform identifiers as two enum fields, which are compared exactly,
 * hashed together and copied by value.
 */
using System;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;

        public bool Equals(HardwareInformationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Both checks are plain enum comparisons, and a null argument has already returned
            // false.
            return ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // For example, with underlying values 2 and 5 the hash is 2 * 397 ^ 5 = 794 ^ 5 = 799.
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
    }
}
