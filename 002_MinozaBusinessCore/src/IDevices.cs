using System.Collections.Generic;
using Minoza.BusinessCore.Capabilities;
using Minoza.Model.Version;



namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represents a collection of <see cref="IDevice"/>(s).
    /// </summary>
    public interface IDevices
    {
        /// <summary>
        /// The list of devices.
        /// </summary>
        IReadOnlyList<IDevice> Items { get; }

        /// <summary>
        /// Gets a value indicating whether a new UT device can be added.
        /// </summary>
        bool CanAddDevice { get; }

        /// <summary>
        /// Gets a value indicating whether a UT device can be removed.
        /// </summary>
        bool CanRemoveDevice { get; }

        /// <summary>
        /// Gets the software capabilities.
        /// <remarks>Software capabilities are software specific, they are equals across all the <see cref="IDevice"/>.</remarks>
        /// </summary>
        ISoftwareCapabilities SoftwareCapabilities { get; }

        /// <summary>
        /// Adds a new UT device.
        /// </summary>
        /// <returns>The added device.</returns>
        IDevice AddDevice();

        /// <summary>
        /// Removes a UT device.
        /// </summary>
        /// <returns>Success status.</returns>
        bool RemoveDevice();

        /// <summary>
        /// Sets device type to use when creating new devices.
        /// </summary>
        /// <param name="moduleType">Module type corresponding to the type of devices used in business core.</param>
        /// <returns>Success status.</returns>
        bool SetDeviceType(ModuleType moduleType);

    }
}
