/*
 * Declares the internal factory that builds Device instances for the business core.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Capabilities;
using Minoza.DataComponent;

namespace Minoza.BusinessCore
{
    interface IDeviceFactory
    {
        Device CreateDevice(DeviceCapabilities deviceCapabilities, DeviceInformation deviceInformation);

        /// <summary>
        /// Creates quantity devices for the given module type.
        /// </summary>
        List<Device> CreateMultipleDevices(int quantity, Model.Version.ModuleType moduleType);
    }
}
