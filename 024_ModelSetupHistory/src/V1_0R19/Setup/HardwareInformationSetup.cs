/*
 * Records the module and platform types plus a creation serial number, with value equality over
 * the two types and a field-by-field Clone.
 */
using ModelSetupHistory.V1_0R19.Setup.Enums;

namespace ModelSetupHistory.V1_0R19.Setup
{
    public class HardwareInformationSetup : System.IEquatable<HardwareInformationSetup>
    {
        #region Fields

        public ModuleType ModuleId;

        public PlatformType PlatformId;

        public string CreationPlatformSerialNumber;

        #endregion Fields

        public bool Equals(HardwareInformationSetup other)
        {
            // The serial number is not compared, so setups differing only in
            // CreationPlatformSerialNumber are equal; a null other gives false before any field is
            // read.
            return other != null && this.ModuleId == other.ModuleId && this.PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields Equals compares, keeping hash and equality consistent.
            return unchecked((this.ModuleId.GetHashCode() * 397) ^ this.PlatformId.GetHashCode());
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = this.ModuleId,
                PlatformId = this.PlatformId,
                CreationPlatformSerialNumber = this.CreationPlatformSerialNumber
            };
        }
    } // class HardwareInformationSetup
} // namespace
