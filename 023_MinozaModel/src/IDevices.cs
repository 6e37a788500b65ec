/*
 * Device list with a selector for the current device, a multi-device formation notifier and a
 * DevicesChanged event. CanAddDevice and CanRemoveDevice report whether AddDevice and RemoveDevice
 * are possible, and SetDeviceType sets a module type drawn from AvailableDeviceType.
 */
using Minoza.Model.Version;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;

namespace Minoza.Model
{
    public interface IDevices
    {
        event Action DevicesChanged;

        /// <summary>
        /// All available item.
        /// </summary>
        IReadOnlyList<IDevice> Items { get; }

        /// <summary>
        /// Selector for the current device.
        /// </summary>
        IDeviceSelector Selector { get; }

        ICurrentFormationNotifier MultiDeviceFormationNotifier { get; }

        bool CanAddDevice { get; }
        bool CanRemoveDevice { get; }

        IReadOnlyList<ModuleType> AvailableDeviceType { get; }

        void AddDevice();
        void RemoveDevice();

        void SetDeviceType(ModuleType moduleType);
    }
}
