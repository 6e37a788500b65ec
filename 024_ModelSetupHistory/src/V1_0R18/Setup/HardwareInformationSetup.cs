/*
 * Records the module type, the platform type and the serial number of the platform that created
 * the setup.
 */
using System;

namespace ModelSetupHistory.V1_0R18.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public Enums.ModuleType ModuleId;
        public Enums.PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        /// <summary>
        /// CreationPlatformSerialNumber takes no part in equality. Two setups that differ only in
        /// serial number compare as equal.
        /// </summary>
        public bool Equals(HardwareInformationSetup other)
        {
            return other != null
                   && ModuleId == other.ModuleId
                   && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // The hash likewise leaves out the serial number, so it stays consistent with Equals.
            // The unchecked block lets the multiplication wrap instead of throwing on overflow.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        /// <summary>
        /// Clone copies all three fields, including the serial number.
        /// </summary>
        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId
                , PlatformId = PlatformId
                , CreationPlatformSerialNumber = CreationPlatformSerialNumber
            };
        }
    }
}
