/*
 * Records a module type, a platform type and a creation platform serial number, with equality and
 * hashing over the two types only.
 */
using ModelSetupHistory.V1_0R32.Setup.Enums;
using System;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        /// <summary>
        /// Both enum fields start at their zero value.
        /// </summary>
        public ModuleType ModuleId = 0;
        public PlatformType PlatformId = 0;
        public string CreationPlatformSerialNumber;

        /// <summary>
        /// Two setups that differ only in CreationPlatformSerialNumber are equal, yet Clone still
        /// copies the serial number.
        /// </summary>
        public bool Equals(HardwareInformationSetup other)
        {
            return other != null && ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // The hash uses the same two fields that Equals compares, so equal setups hash alike.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId,
                CreationPlatformSerialNumber = CreationPlatformSerialNumber
            };
        }
    }
}
