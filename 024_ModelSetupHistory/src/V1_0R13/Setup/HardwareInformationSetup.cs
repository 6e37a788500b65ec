/*
 * Records the module type and the platform type as a small value object with equality, a matching
 * hash and a copy.
 */
#nullable enable

namespace ModelSetupHistory.V1_0R13.Setup
{
    public class HardwareInformationSetup : System.IEquatable<HardwareInformationSetup>
    {
        public Enums.ModuleType ModuleId;
        public Enums.PlatformType PlatformId;

        public bool Equals(HardwareInformationSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            return
                ModuleId == other.ModuleId &&
                PlatformId == other.PlatformId;
        }

        public override bool Equals(object? other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // The hash combines the same two fields that Equals compares, so equal instances hash
            // alike. The multiply by 397 runs unchecked and wraps on overflow instead of throwing.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup()
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId
            };
        }
    }
}
