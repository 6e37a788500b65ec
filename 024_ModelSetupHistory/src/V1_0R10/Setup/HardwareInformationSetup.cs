/*
 * Holds the module type and platform type recorded with a setup, and compares, hashes and copies
 * them by value.
 */
using System;
using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for hardware information setup.
    /// </summary>
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {

        /// <summary>
        /// Type of the Pulse Receiver module.
        /// </summary>
        public ModuleType ModuleId;

        /// <summary>
        /// Type of the platform.
        /// </summary>
        public PlatformType PlatformId;

        public bool Equals(HardwareInformationSetup other)
        {
            // Equal only when both values match; a null argument, or another type passed through
            // Equals(object) and turned into null by the as cast, gives false.
            return other != null && (ModuleId == other.ModuleId) && (PlatformId == other.PlatformId);
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Setups with the same two values always get the same hash, in line with Equals;
            // unchecked lets the multiply by 397 wrap on overflow rather than throw.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId
            };
        }
    }
}
