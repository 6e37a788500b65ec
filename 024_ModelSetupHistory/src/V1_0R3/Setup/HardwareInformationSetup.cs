/*
 * Records which module and platform a setup belongs to, as two enum values, with value equality, a
 * matching hash and a copy.
 */
using System;
using ModelSetupHistory.V1_0R3.Setup.Enums;

namespace ModelSetupHistory.V1_0R3.Setup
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

            // There is no ReferenceEquals shortcut here, but for the same instance the two enum
            // comparisons give true anyway.
            return ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An enum hashes as its underlying value, so module value 1 on platform value 2
                // gives (1*397) ^ 2 = 399.
                return (ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode();
            }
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
