/*
 * Holds a module ID, a platform ID and the serial number of the creating platform. Equality and
 * the hash use only the two IDs.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public bool Equals(HardwareInformationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // CreationPlatformSerialNumber is left out, so setups from different units with the
            // same module and platform compare equal.
            return ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        /// <summary>
        /// Clone does copy the serial number, so the copy keeps it even though Equals ignores it.
        /// </summary>
        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId,
                CreationPlatformSerialNumber = CreationPlatformSerialNumber
            };
        }

        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;
    }
}
