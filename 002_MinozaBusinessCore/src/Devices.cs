/*
 * Holds the ordered list of devices and passes setup, state, pipeline and specimen changes on to
 * each of them. Index 0 acts as the reference device: its module type drives the quantity limits,
 * and AddDevice copies its capabilities and information into new devices. Devices are only added
 * and removed at the end of the list. The count is capped both by a per-module maximum and by a
 * total group maximum across all devices. Setup lists are matched to devices by position, so
 * callers must pass them in the order ExtractSetup returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore
{
    using Minoza.BusinessCore.Pipeline;
    using Minoza.BusinessCore.Setup;
    using Minoza.DataComponent;
    using Minoza.Model;
    using Minoza.Model.Inspection;
    using Minoza.Model.Version;

    internal sealed class Devices : IDevices, IGroupQuantityAccessor
    {
        private readonly IDeviceFactory _deviceFactory;
        private readonly ISoftwareCapabilities _softwareCapabilities;
        /// <summary>
        /// Owns every device in it: removed or replaced devices are disposed here, and Dispose
        /// disposes all remaining ones.
        /// </summary>
        private readonly List<Device> _devices = new List<Device>();

        public IReadOnlyList<IDevice> Items => _devices;

        /// <summary>
        /// Both limits must hold. For example, with a module maximum of 4 and 3 devices whose
        /// groups add up to 8 against a total group maximum of 8, the device count passes but the
        /// group check returns false.
        /// </summary>
        public bool CanAddDevice
        {
            get
            {
                // Check devices count
                ModuleType currentModule = (ModuleType)_devices[0].ModuleId;
                int maxDeviceQuantity = _softwareCapabilities.GetMaximumDeviceQuantity(currentModule);
                if(_devices.Count >= maxDeviceQuantity)
                {
                    return false;
                }

                // Check groups count
                int groupQuantity = 0;
                foreach(Device device in _devices)
                {
                    groupQuantity += device.ContextGroups.Count;
                }

                if(groupQuantity >= _softwareCapabilities.MaximumGroupQuantityForAllDevices)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// At least one device must remain, since index 0 is the reference for the module type and
        /// for new devices.
        /// </summary>
        public bool CanRemoveDevice => _devices.Count > 1;

        public ISoftwareCapabilities SoftwareCapabilities => _softwareCapabilities;

        internal IReadOnlyList<Device> InternalDevices => _devices;
        /// <summary>
        /// Returns null when the list is empty.
        /// </summary>
        internal Device FirstDevice => _devices.FirstOrDefault();

        public Devices(IDeviceFactory deviceFactory, ISoftwareCapabilities softwareCapabilities)
        {
            _deviceFactory = deviceFactory;
            _softwareCapabilities = softwareCapabilities;
        }

        public void Dispose()
        {
            DisposeAllDevices();
        }

        private void DisposeAllDevices()
        {
            foreach(Device device in _devices)
            {
                device.Dispose();
            }
        }

        /// <summary>
        /// Appends without any limit check; the public AddDevice overload checks CanAddDevice
        /// first.
        /// </summary>
        internal void AddDevice(Device device)
        {
            _devices.Add(device);
        }

        public IDevice AddDevice()
        {
            if(!CanAddDevice)
            {
                return null;
            }

            if(_devices.Count == 0)
            {
                return null;
            }

            // The new device is built from the first device, not the last, so every added device
            // shares its capabilities and information.
            Device previousDevice = _devices[0];
            DeviceCapabilities previousCapabilities = previousDevice.DeviceCapabilities;
            DeviceInformation deviceInformation = previousDevice.DeviceInformation;
            Device newDevice = _deviceFactory.CreateDevice(previousCapabilities, deviceInformation);
            AddDevice(newDevice);
            return newDevice;
        }

        public bool RemoveDevice()
        {
            if(!CanRemoveDevice)
            {
                return false;
            }

            // Only the last device is removed, and it is disposed before it leaves the list.
            int lastDeviceIndex = _devices.Count - 1;
            _devices[lastDeviceIndex].Dispose();
            _devices.RemoveAt(lastDeviceIndex);
            return true;
        }

        /// <summary>
        /// Returns false and leaves the list untouched when the module is already the current one,
        /// or when the factory returns null or no devices.
        /// </summary>
        public bool SetDeviceType(ModuleType moduleType)
        {
            if((ulong)moduleType == _devices[0].ModuleId)
            {
                return false;
            }

            int maxDeviceQuantity = _softwareCapabilities.GetMaximumDeviceQuantity(moduleType);
            // Keeps as many devices as before, up to the new module's limit; for example 4 devices
            // with a limit of 2 become 2 new devices, while 1 device with a limit of 4 stays 1.
            int deviceCount = Math.Min(_devices.Count, maxDeviceQuantity);

            // Create devices first and atomically replace the collection only in case of success.
            List<Device> newDevices = _deviceFactory.CreateMultipleDevices(deviceCount, moduleType);
            if(newDevices == null)
            {
                return false;
            }

            if(newDevices.Count == 0)
            {
                return false;
            }

            // Old devices are disposed only after their replacements exist.
            DisposeAllDevices();

            _devices.Clear();
            _devices.AddRange(newDevices);
            return true;
        }

        public void SetRawCycleFile(IRawCycleFile rawCycleFile)
        {
            foreach(Device device in _devices)
            {
                device.SetRawCycleFile(rawCycleFile);
            }
        }

        public void SetDataPipeline(DataPipeline dataPipeline)
        {
            foreach(Device device in _devices)
            {
                device.DataPipeline = dataPipeline;
            }
        }

        public void InspectionTypeChanged()
        {
            foreach(Device device in _devices)
            {
                device.InspectionTypeChanged();
            }
        }

        public void OnStateChanged(State newState)
        {
            foreach(Device device in _devices)
            {
                device.OnStateChanged(newState);
            }
        }

        public void OnDataProgrammingChanged(State targetState)
        {
            foreach(Device device in _devices)
            {
                device.OnDataProgrammingChanged(targetState);
            }
        }

        public void InternalSetSpecimen(Specimen.Specimen oldSpecimen, Specimen.Specimen newSpecimen)
        {
            foreach(Device device in _devices)
            {
                device.InternalSetSpecimen(oldSpecimen, newSpecimen);
            }
        }

        /// <summary>
        /// Stops at the first device that has one.
        /// </summary>
        public bool HasTfmGroup()
        {
            foreach(Device device in _devices)
            {
                if(device.HasTfmGroup())
                {
                    return true;
                }
            }

            return false;
        }

        public int GetTotalGroupQuantity()
        {
            int groupCount = 0;
            foreach(Device device in _devices)
            {
                groupCount += device.ContextGroups.Count;
            }

            return groupCount;
        }

        public int GetDeviceQuantity()
        {
            return _devices.Count;
        }

        /// <summary>
        /// deviceSetups is indexed by device position and must have at least as many entries as
        /// there are devices; hasReceiverMaps may be shorter or null, and the devices beyond it
        /// then get a null map.
        /// </summary>
        public void ApplySetup(IReadOnlyList<DeviceSetup> deviceSetups, Specimen.Specimen specimen, InspectionType inspectionType, IReadOnlyList<IReadOnlyDictionary<int, bool>> hasReceiverMaps)
        {
            for(int index = 0; index < _devices.Count; index++)
            {
                Device targetDevice = _devices[index];
                DeviceSetup deviceSetup = deviceSetups[index];
                IReadOnlyDictionary<int, bool> hasReceiverMap = GetHasReceiverMap(hasReceiverMaps, index);
                targetDevice.ApplySetup(deviceSetup, specimen, inspectionType, hasReceiverMap);
            }
        }

        /// <summary>
        /// Returns null instead of throwing for a null list or an index outside it.
        /// </summary>
        private static IReadOnlyDictionary<int, bool> GetHasReceiverMap(IReadOnlyList<IReadOnlyDictionary<int, bool>> hasReceiverMaps, int index)
        {
            if(hasReceiverMaps == null)
            {
                return null;
            }

            if(index < 0)
            {
                return null;
            }

            if(index >= hasReceiverMaps.Count)
            {
                return null;
            }

            return hasReceiverMaps[index];
        }

        public void VerifyAdjustmentsInCalibrationState(IReadOnlyList<DeviceSetup> deviceSetups)
        {
            for(int index = 0; index < _devices.Count; index++)
            {
                Device targetDevice = _devices[index];
                DeviceSetup deviceSetup = deviceSetups[index];
                targetDevice.VerifyAdjustmentsInCalibrationState(deviceSetup);
            }
        }

        /// <summary>
        /// Produces one setup per device in list order, the same order ApplySetup and
        /// CompareSetupAndRaise expect; groupToUpdateOnly is passed to each device unchanged.
        /// </summary>
        public List<DeviceSetup> ExtractSetup(uint? groupToUpdateOnly)
        {
            List<DeviceSetup> deviceSetups = new List<DeviceSetup>();
            foreach(Device targetDevice in _devices)
            {
                DeviceSetup ds = targetDevice.ExtractSetup(groupToUpdateOnly);
                deviceSetups.Add(ds);
            }

            return deviceSetups;
        }

        /// <summary>
        /// Loops over the setup list rather than the devices, so the setup count must not exceed
        /// the device count.
        /// </summary>
        public void CompareSetupAndRaise(IReadOnlyList<DeviceSetup> deviceSetups)
        {
            for(int index = 0; index < deviceSetups.Count; index++)
            {
                Device targetDevice = _devices[index];
                DeviceSetup deviceSetup = deviceSetups[index];
                targetDevice.CompareSetupAndRaise(deviceSetup);
            }
        }
    }
}
