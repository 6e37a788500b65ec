using System;
using System.Linq;
using Minoza.BusinessCore.Extensions;

namespace Minoza.BusinessCore.Extensions
{
    /// <summary>
    /// Maps raw module and platform identifiers to fixed display names. Any identifier not listed
    /// maps to a fallback string rather than throwing, so callers always receive a non-null name.
    /// </summary>
    public static class DeviceInformationExtension
    {
        /// <summary>
        /// Returns the module name from this instance of <see cref="DeviceInformation"/>
        /// </summary>
        /// <param name="di">The instance of <see cref="DeviceInformation"/> object from which the name has to be read.</param>
        /// <returns>The module name</returns>
        public static string ModuleName(this DeviceInformation di)
        {
            // Delegates to the numeric overload, so both entry points stay consistent when a new
            // module identifier is added there.
            return ModuleName(di.ModuleId);
        }
        /// <summary>
        /// Returns the platform name from this instance of <see cref="DeviceInformation"/>
        /// </summary>
        /// <param name="di">The instance of <see cref="DeviceInformation"/> object from which the name has to be read.</param>
        /// <returns>The platform name</returns>
        public static string PlatformName(this DeviceInformation di)
        {
            // Delegates to the numeric overload, so new platforms only need to be added in one
            // place.
            return PlatformName(di.PlatformId);
        }

        /// <summary>
        /// Returns the module name from the given module ID.
        /// </summary>
        /// <param name="moduleId">The module ID from which the name has to be read.</param>
        /// <returns>The module name</returns>
        public static string ModuleName(UInt64 moduleId)
        {
            // The comparison is exact on the full 64-bit value. An identifier carrying extra high
            // bits will not match and falls through to "BOARD_UNKNOWN".
            if (moduleId == 0x00010023)
                return "FREEDOM_16x64";
            else if (moduleId == 0x00010022)
                return "FREEDOM_16x128";
            else if (moduleId == 0x0001002a)
                return "FREEDOM_32x64";
            else if (moduleId == 0x00010020)
                return "FREEDOM_32x128";
            else if (moduleId == 0x00010028)
                return "FREEDOM_64x128";

            else if (moduleId == 0x0001002d)
                return "ORION_16x64";
            else if (moduleId == 0x0001002e)
                return "ORION_16x128";
            else if (moduleId == 0x0001002f)
                return "ORION_32x64";
            else if (moduleId == 0x00010030)
                return "ORION_32x128";
            else if (moduleId == 0x00010031)
                return "ORION_64x128";

            else
                return "BOARD_UNKNOWN";
        }

        /// <summary>
        /// Returns the Platform name from the given platform ID.
        /// </summary>
        /// <param name="platformId">The platform ID from which the name has to be read.</param>
        /// <returns>The Platform name</returns>
        public static string PlatformName(UInt64 platformId)
        {
            // Only these two identifiers are recognised. Every other value, including zero, yields
            // "UNKNOWN_SYSTEM".
            if (platformId == 0xA8)
                return "X3_SYSTEM";
            // This is a separate if rather than else-if. The branches cannot both match, so the
            // result is the same either way.
            if (platformId == 0x13B)
                return "X4_SYSTEM";
            // This fallback differs from the module fallback "BOARD_UNKNOWN". Callers comparing
            // against unknown names must check the right string for each.
            return "UNKNOWN_SYSTEM";
        }
        

    }
}
