/*
 * Declares the public factory that produces DeviceParameters, either singly or as a list, and
 * DeviceCapabilities for a module type.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Capabilities;
using Minoza.DataComponent;

namespace Minoza.BusinessCore
{
    public interface IDeviceParametersFactory
    {
        DeviceParameters CreateDeviceParameters(DeviceCapabilities deviceCapabilities, DeviceInformation deviceInformation);

        List<DeviceParameters> CreateMultipleDeviceParameters(int quantity, Model.Version.ModuleType moduleType);

        DeviceCapabilities CreateDeviceCapabilities(Model.Version.ModuleType moduleType);

        /// <summary>
        /// Reports whether this factory accepts the given module type.
        /// </summary>
        bool IsModuleTypeSupported(Model.Version.ModuleType moduleType);
    }
}
