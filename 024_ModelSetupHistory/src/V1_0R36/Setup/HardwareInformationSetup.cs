/*
 * Identifies the hardware a setup belongs to: module, platform, and the serial number of the
 * platform it was created on.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType   ModuleId;
        public PlatformType PlatformId;
        public string       CreationPlatformSerialNumber;

        #region Equality

        public bool Equals(HardwareInformationSetup other)
        {
            if (other == null) return false;
            // Only module and platform take part in equality. Two setups with different
            // CreationPlatformSerialNumber values are still equal, which keeps equality consistent
            // with the hash.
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

        #endregion

        #region Cloner

        public HardwareInformationSetup Clone()
        {
            // Clone still copies the serial number, so it survives copying even though equality
            // ignores it.
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId,
                CreationPlatformSerialNumber = CreationPlatformSerialNumber
            };
        }

        #endregion
    }
}
