namespace Minoza.Model.Version
{
    using System;

    /// <summary>
    /// Interface for hardware information settings.
    /// </summary>
    public interface IHardwareInformationSettings
    {
        /// <summary>
        /// Gets the module identifier.
        /// </summary>
        ModuleType ModuleId
        {
            // Unknown (0) is returned when the module type cannot be read or is not supported, and
            // callers must handle it.
            get;
        }

        /// <summary>
        /// Gets the platform identifier.
        /// </summary>
        PlatformType PlatformId
        {
            // Unknown is the default value when no platform is set.
            get;
        }

        /// <summary>
        /// Gets the platform serial number.
        /// </summary>
        string PlatformSerialNumber
        {
            get;
        }
    }
}
