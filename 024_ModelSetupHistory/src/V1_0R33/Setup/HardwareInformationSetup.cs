/*
 * Records the module type, the platform type and a creation platform serial number string.
 * Equality and hashing use only the module and platform types.
 */
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
	public class HardwareInformationSetup : System.IEquatable<HardwareInformationSetup>
	{
		public //RW
		ModuleType ModuleId;

		public //RW
		PlatformType PlatformId;

		public string CreationPlatformSerialNumber;

		public bool Equals(HardwareInformationSetup other)
		{
			if (other == null)
			{
				return false;
			}

			// CreationPlatformSerialNumber is left out, so setups that differ only in that serial
			// number compare equal.
			return ModuleId == other.ModuleId && PlatformId == other.PlatformId;
		}

		public override bool Equals(object other)
		{
			return this.Equals(other as HardwareInformationSetup);
		}

        public override int GetHashCode()
        {
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        /// <summary>
        /// The serial number is copied too, although equality ignores it.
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
	}
}
