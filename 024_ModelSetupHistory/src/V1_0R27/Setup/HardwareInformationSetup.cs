using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Identifies the module and platform the setup belongs to.
    /// </summary>
    public class HardwareInformationSetup : System.IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        /// <summary>
        /// Only ModuleId and PlatformId are compared. CreationPlatformSerialNumber is ignored, so
        /// setups made on two units of the same module and platform compare equal, although Clone
        /// still copies the serial number.
        /// </summary>
        public bool Equals(HardwareInformationSetup other)
        {
            return other != null && this.ModuleId == other.ModuleId
                && this.PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            return unchecked((this.ModuleId.GetHashCode() * 397) ^ this.PlatformId.GetHashCode());
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = this.ModuleId,
                PlatformId = this.PlatformId,
                CreationPlatformSerialNumber = this.CreationPlatformSerialNumber
            };
        }
    }
};
