/*
 * Identifies the module and platform a setup was created on; equality and the hash use only the
 * module and platform values, while Clone also carries the creation serial number.
 */
using System;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public Enums.ModuleType ModuleId;
        public Enums.PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        public bool Equals(HardwareInformationSetup other)
        {
            // A null argument returns false before any field is read; no reference shortcut
            // precedes the two value comparisons.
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
