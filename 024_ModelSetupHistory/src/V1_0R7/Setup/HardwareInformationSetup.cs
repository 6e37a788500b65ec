/*
 * Records the module and platform identifiers of the hardware. Equality, the hash and the copy
 * cover just these two fields.
 */
using System;
using ModelSetupHistory.V1_0R7.Setup.Enums;

namespace ModelSetupHistory.V1_0R7.Setup
{
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        #region Members

        public ModuleType ModuleId;
        public PlatformType PlatformId;

        #endregion Members

        #region Operators

        public bool Equals(HardwareInformationSetup other)
        {
            if (other == null) { return false; }
            // Both identifiers must match, and a null argument yields false.
            return ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Multiplies the module hash by 397 and XORs in the platform hash; unchecked lets
            // overflow wrap instead of throwing.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        #endregion Operators

        #region Methods

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId
            };
        }

        #endregion Methods
    }
}
