/*
 * Keeps the model's list of devices in step with the business device collection and passes calls
 * such as setup, state and attachment changes to each device in list order. Every add, remove or
 * type change first asks the business layer and changes the local list only if that succeeds. The
 * public variants then raise DevicesChanged and the setup-changed event, while
 * AdjustDevicesBeforeLoadSetup raises only DevicesChanged. The same list instance is shared with
 * the DeviceSelector, so each removal or rebuild is followed by a selector update that keeps its
 * index valid. Devices are added at the end and removed from the end.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.Model.Reading;
using Minoza.Model.Display;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Enums;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Version;
using BusinessIDevices = global::Minoza.BusinessCore.IDevices;
using BusinessISetupChangedEventRaiser = Minoza.BusinessCore.Setup.ISetupChangedEventRaiser;
using BaseUtilMath = global::BaseUtil.Net.Math;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;
using ModuleType = Minoza.Model.Version.ModuleType;

namespace Minoza.Model
{
    internal sealed class Devices : IGroupsNameAccessor, IInternalDevices, IDevices, IDisposable
    {
        /// <summary>
        /// Shared with _deviceSelector by reference; any change made here is what the selector
        /// sees.
        /// </summary>
        private readonly List<IInternalDevice> _devices = new List<IInternalDevice>();
        private readonly DeviceSelector _deviceSelector;
        private readonly MultiDeviceFormationNotifier _multiDeviceFormationNotifier = new MultiDeviceFormationNotifier();
        private readonly BusinessIDevices _businessDevices;
        private readonly IDeviceFactory _deviceFactory;
        private readonly BusinessISetupChangedEventRaiser _setupChangedEventRaiser;

        public event Action DevicesChanged;

        public IReadOnlyList<IDevice> Items => _devices;

        internal IReadOnlyList<IInternalDevice> InternalItems => _devices;

        /// <summary>
        /// Enables to manage devices selection
        /// </summary>
        public IInternalDeviceSelector InternalSelector => _deviceSelector;

        /// <summary>
        /// Throws if the list is empty; callers rely on at least one device existing.
        /// </summary>
        internal IInternalDevice FirstDevice => _devices[0];

        IReadOnlyList<IInternalDevice> IInternalDevices.InternalItems => _devices;

        public IDeviceSelector Selector => _deviceSelector;

        public ICurrentFormationNotifier MultiDeviceFormationNotifier => _multiDeviceFormationNotifier;

        public Devices(BusinessIDevices businessDevices, IDeviceFactory deviceFactory, BusinessISetupChangedEventRaiser setupChangedEventRaiser)
        {
            _businessDevices = businessDevices;
            _deviceFactory = deviceFactory;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            // Passing the list itself lets the selector see later adds and removes.
            _deviceSelector = new DeviceSelector(_devices, _multiDeviceFormationNotifier);
        }

        public void Dispose()
        {
            DisposeAllDevices();
            // After disposal the list is emptied, so Items reports no devices.
            _devices.Clear();
        }

        private void DisposeAllDevices()
        {
            foreach (var device in _devices)
                device.Dispose();
        }

        public void SetGpuDestination(IGpuDestination gpuDestination)
        {
            foreach (var device in _devices)
                device.GpuDestination = gpuDestination;
        }

        public void UpdateTrackingMode()
        {
            foreach (var device in _devices)
                device.UpdateTrackingMode();
        }

        /// <summary>
        /// Sets the state machine reference.
        /// </summary>
        public void SetStateMachine(IInternalStateMachine stateMachine)
        {
            foreach (var device in _devices)
                device.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// Notifies the devices that the StateMachine has changed of state.
        /// </summary>
        /// <param name="currentState">The new state.</param>
        public void OnStateChanged(State currentState)
        {
            foreach (var device in _devices)
                device.OnStateChanged(currentState);
        }

        /// <summary>
        /// Disconnects the model of the devices from the corresponding business model.
        /// It will be needed to reconnect the model of the devices at another time.
        /// </summary>
        public void DetachFromBusiness()
        {
            foreach (var device in _devices)
                device.DetachFromBusiness();
        }

        /// <summary>
        /// Reconnects the model of the devices
        /// </summary>
        /// <param name="currentState">The current state to initialize the new model.</param>
        public void AttachToBusiness(State currentState)
        {
            foreach (var device in _devices)
                device.AttachToBusiness(currentState);
        }

        /// <summary>
        /// Applies the parameters contained in the corresponding setup file passed as a parameter.
        /// </summary>
        /// <param name="deviceSetups">The list of device setups to read.</param>
        /// <param name="cursorMovingMode">The cursor moving mode to apply.</param>
        public void ApplySetup(IReadOnlyList<DeviceSetup> deviceSetups, CursorMovingMode cursorMovingMode)
        {
            if (deviceSetups == null)
                return;

            // Pairs setups with devices by position. The list must hold at least as many devices
            // as there are setups, which AdjustDevicesBeforeLoadSetup can arrange beforehand.
            // Devices beyond the setup count keep their current configuration.
            for (var index = 0; index < deviceSetups.Count; index++)
            {
                var device = _devices[index];
                var deviceSetup = deviceSetups[index];
                device.ApplySetup(deviceSetup, cursorMovingMode);
            }
        }

        /// <summary>
        /// Extracts the configuration of the devices.
        /// </summary>
        /// <returns>The device setups extracted.</returns>
        public List<DeviceSetup> ExtractSetup()
        {
            // Returns one setup per device, in list order, which is the same order ApplySetup
            // expects.
            var deviceSetups = new List<DeviceSetup>();
            foreach (var device in _devices)
            {
                var deviceSetup = device.ExtractSetup();
                deviceSetups.Add(deviceSetup);
            }

            return deviceSetups;
        }

        /// <summary>
        /// Called when the model notifies the specimen configuration changed.
        /// </summary>
        public void OnSpecimenConfigurationChanged()
        {
            foreach (var device in _devices)
                device.OnSpecimenConfigurationChanged();
        }

        internal void AddDevice(IInternalDevice device)
        {
            _devices.Add(device);
        }

        internal void InitializeMultiDeviceFormationNotifier()
        {
            // Needs at least one device. Points the notifier at the first device without raising
            // CurrentDeviceChanged.
            _multiDeviceFormationNotifier.SetCurrentDevice(_devices[0]);
        }

        public void SetDeviceParameters(ReadingsSettings readingsSettings, DisplaySettings displaySettings, AcquisitionController acquisitionController)
        {
            // The acquisition controller, the readings settings and the playback command manager
            // go only to the first device, while display settings go to every device. An empty
            // list makes this throw.
            var firstDevice = _devices[0];

            firstDevice.SetAcquisitionController(acquisitionController);
            firstDevice.SetReadingsSettings(readingsSettings);
            foreach (var device in _devices)
            {
                device.SetDisplaySettings(displaySettings);
            }

            firstDevice.InitializePlaybackCommandManager();
        }

        #region Unique Group ID management

        public IReadOnlyList<string> GetAllUsedGroupAutoNames()
        {
            // Names are gathered from all groups of all devices, and duplicates are kept as found.
            var allUsedAutoNames = new List<string>();
            foreach (var device in _devices)
            {
                foreach (var group in device.Groups)
                {
                    allUsedAutoNames.Add(group.AutoName.Value);
                }
            }
            return allUsedAutoNames;
        }
        #endregion

        #region Support managment

        /// <summary>
        /// InternalSetDeviceType accepts only these module types; any other type is rejected before
        /// the business layer is asked.
        /// </summary>
        private static readonly List<ModuleType> AvailableDeviceTypeList = new List<ModuleType>() { ModuleType.Freedom_32x128, ModuleType.Freedom_16x128, ModuleType.Freedom_16x64, ModuleType.Freedom_64x128, ModuleType.UTG3_2C_EQUG108 };

        /// <summary>
        /// Returns a value indicating if the user can add a new device.
        /// </summary>
        public bool CanAddDevice => _businessDevices.CanAddDevice;

        /// <summary>
        /// Returns a value indicating if the user can remove a device.
        /// </summary>
        public bool CanRemoveDevice => _businessDevices.CanRemoveDevice;

        /// <summary>
        /// Returns the available type list on device depending on the available resources capabilities.
        /// </summary>
        public IReadOnlyList<ModuleType> AvailableDeviceType => AvailableDeviceTypeList;

        /// <summary>
        /// Add a device to the collection.
        /// </summary>
        public void AddDevice()
        {
            // A refused add raises no events.
            if (!InternalAddDevice())
                return;

            NotifyDevicesChanged();

            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Removes the most recently added device.
        /// </summary>
        public void RemoveDevice()
        {
            // Nothing is raised if the business layer refuses the removal.
            if (!InternalRemoveDevice())
                return;

            NotifyDevicesChanged();
            
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Changes the type of the device.
        /// </summary>
        /// <param name="moduleType">The new type of the device.</param>
        public void SetDeviceType(ModuleType moduleType)
        {
            // A rejected or refused type change raises no events; a successful one rebuilds every
            // device.
            if (!InternalSetDeviceType(moduleType))
                return;
            
            NotifyDevicesChanged();
            
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        internal void AdjustDevicesBeforeLoadSetup(IReadOnlyList<DeviceSetup> deviceSetups)
        {
            // The module type comes from the first setup only, so the list must not be empty and
            // every device ends up with that type.
            var moduleType = SetupEnumsConverter.Convert(deviceSetups[0].HardwareInformation.ModuleId);
            var devicesCount = deviceSetups.Count;

            // DevicesChanged is raised only when some step changed the list; no setup-changed
            // event is raised here.
            if (SetDeviceQuantity(devicesCount, moduleType))
                NotifyDevicesChanged();
        }

        private void NotifyDevicesChanged()
        {
            DevicesChanged?.Invoke();
        }

        private bool SetDeviceQuantity(int quantity, ModuleType moduleType)
        {
            // Example: with a maximum of 4, a request for 5 becomes 4 and a request for 0 becomes
            // 1.
            var maximumQuantity = _businessDevices.SoftwareCapabilities.GetMaximumDeviceQuantity(moduleType);
            var adjustedDevicesNumber = BaseUtilMath.Clipping.Clip(quantity, 1, maximumQuantity);

            var hasChanged = false;
            // Removes from the end first. With 3 devices clipped to 1, removeCount is 2; a
            // negative count skips the loop.
            var removeCount = _devices.Count - adjustedDevicesNumber;
            for (var index = removeCount; index > 0; index--)
                hasChanged |= InternalRemoveDevice();

            // A successful type change rebuilds the list to the business device count, which is
            // why the add count is computed only afterwards.
            hasChanged |= InternalSetDeviceType(moduleType);

            // Example: with 1 device after the type step and a target of 4, three adds are
            // attempted, and the business layer may still refuse any of them.
            var addCount = adjustedDevicesNumber - _devices.Count;
            for (var index = addCount; index > 0; index--)
                hasChanged |= InternalAddDevice();
            return hasChanged;
        }

        #region The add/remove/set device that actually do something

        private bool InternalAddDevice()
        {
            // A null result from the business layer means the add was refused and the local list
            // stays unchanged.
            if (_businessDevices.AddDevice() == null)
                return false;

            var device = _deviceFactory.CreateDevice();
            _devices.Add(device);

            return true;
        }

        private bool InternalRemoveDevice()
        {
            if (!_businessDevices.RemoveDevice())
                return false;

            // Always removes the last device, matching the business removal. It is disposed before
            // it is dropped from the list, and then the selector re-clips its index.
            var lastDeviceIndex = _devices.Count - 1;

            _devices[lastDeviceIndex].Dispose();
            _devices.RemoveAt(lastDeviceIndex);
            _deviceSelector.UpdateCurrentDevice();

            return true;
        }

        private bool InternalSetDeviceType(ModuleType moduleType)
        {
            if (!AvailableDeviceTypeList.Contains(moduleType))
                return false;

            if (!_businessDevices.SetDeviceType(moduleType))
                return false;

            // All existing devices are disposed and replaced, so any reference to an old device
            // object is stale after a type change.
            DisposeAllDevices();
            _devices.Clear();
            RebuildAllDevices();
            // The selector is forced to index 0 even if it was already there, since that slot now
            // holds a new object.
            _deviceSelector.UpdateCurrentDeviceAfterChangingDevicesType();

            return true;
        }
        
        #endregion

        private void RebuildAllDevices()
        {
            // Creates one model device per business device; the factory's first-device update runs
            // once the list is complete.
            for (var index = 0; index < _businessDevices.Items.Count; index++)
            {
                var device = _deviceFactory.CreateDevice();
                _devices.Add(device);
            }
            _deviceFactory.UpdateFirstDevice();
        }
        #endregion
    }
}
