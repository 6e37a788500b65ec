/*
 * Records module and platform types plus a creation serial number. Only the two types take part in
 * equality and hashing, while Clone copies all three fields.
 */
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        /// <summary>
        /// Setups that differ only in this field still compare equal.
        /// </summary>
        public string CreationPlatformSerialNumber;

        public bool Equals(HardwareInformationSetup other) => 
               other != null && ModuleId == other.ModuleId &&
               PlatformId == other.PlatformId;

        public override bool Equals(object other) => Equals(other as HardwareInformationSetup);

        /// <summary>
        /// Hashes exactly the two fields Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode() => unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());

        public HardwareInformationSetup Clone() => new HardwareInformationSetup
        {
            ModuleId = ModuleId,
            PlatformId = PlatformId,
            CreationPlatformSerialNumber = CreationPlatformSerialNumber
        };
    }
}
