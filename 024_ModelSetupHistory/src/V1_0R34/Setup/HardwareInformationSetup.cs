/*
 * Identifies the hardware by module type and platform type, and copies those two along with a
 * serial number string.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
    public class HardwareInformationSetup: System.IEquatable<HardwareInformationSetup>
    {
        public bool Equals(HardwareInformationSetup other)
        {
            // CreationPlatformSerialNumber takes no part in this comparison, so setups with
            // different serial numbers are equal when module and platform match.
            return other != null && ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Mixes the two enum hashes with the factor 397 inside unchecked, so overflow wraps
            // instead of throwing.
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

        public Enums.ModuleType ModuleId;
        public Enums.PlatformType PlatformId;
        public string CreationPlatformSerialNumber;
    }
}
