/*
 * Records a module type, a platform type and CreationPlatformSerialNumber. Equals and GetHashCode
 * use only the two types, while Clone copies all three fields.
 */
using System;
using ModelSetupHistory.V1_0R20.Setup.Enums;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        public bool Equals(HardwareInformationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // CreationPlatformSerialNumber is left out, so setups whose serial numbers differ
            // still compare equal; GetHashCode leaves it out too, which keeps the two consistent.
            return ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            // Copies the serial number as well, although equality never looks at it.
            HardwareInformationSetup cloneSetup = new HardwareInformationSetup();

            cloneSetup.ModuleId = this.ModuleId;
            cloneSetup.PlatformId = this.PlatformId;
            cloneSetup.CreationPlatformSerialNumber = this.CreationPlatformSerialNumber;

            return cloneSetup;
        }
    }
}
