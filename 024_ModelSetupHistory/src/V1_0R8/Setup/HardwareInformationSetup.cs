/*
 * Records the module and platform types as two enum fields, with value equality, a hash that mixes
 * both, and a copy.
 */
using System;
using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;

        public bool Equals(HardwareInformationSetup other)
        {
            // Both enum fields must match.
            return other != null && ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // ModuleId is multiplied by 397 before the XOR, so swapping the two values normally
            // changes the hash.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            // Both fields are values, so the copy is independent of the original.
            var hardwareInformationSetup = new HardwareInformationSetup();
            hardwareInformationSetup.ModuleId = ModuleId;
            hardwareInformationSetup.PlatformId = PlatformId;

            return hardwareInformationSetup;
        }
    }
}
