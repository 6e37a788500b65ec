/*
 * Tracks which device in a list is current, by index, and raises CurrentDeviceChanged whenever
 * that index actually moves, after first telling the formation notifier. The list is held by
 * reference, so the owner can add or remove devices and then call UpdateCurrentDevice to re-clip
 * the index. Selecting by group or by probe assembly resolves to the parent device and goes
 * through the same index path.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using BaseUtilMath = global::BaseUtil.Net.Math;


namespace Minoza.Model
{
    /// <summary>
    /// Helper class managing the device selection
    /// </summary>
    internal class DeviceSelector : IInternalDeviceSelector, IDeviceSelector
    {
        private readonly IReadOnlyList<IInternalDevice> _devices;
        private readonly IMultiDeviceFormationNotifier _multiDeviceFormationNotifier;
        /// <summary>
        /// Starts at 0. Whenever the list is non-empty, clipping keeps it within 0..Count-1.
        /// </summary>
        private int _currentDeviceIndex;

        public event Action CurrentDeviceChanged;

        public IDevice CurrentDevice
        {
            get => _devices[_currentDeviceIndex];
            private set
            {
                // A device that is not in the list leaves the selection unchanged and raises
                // nothing.
                var deviceIndex = FindDevice(value);
                if (deviceIndex == -1)
                    return;

                SetCurrentDeviceIndex(deviceIndex, false);
            }
        }

        public IInternalDevice InternalCurrentDevice => _devices[_currentDeviceIndex];

        public DeviceSelector(IReadOnlyList<IInternalDevice> devices, IMultiDeviceFormationNotifier multiDeviceFormationNotifier)
        {
            _devices = devices;
            _multiDeviceFormationNotifier = multiDeviceFormationNotifier;
        }

        public void SelectDeviceForGroup(IGroup group)
        {
            var deviceForGroup = group.SourceProbeAssembly.Value.ParentDevice;
            CurrentDevice = deviceForGroup;
        }

        public void SelectDeviceForProbeAssembly(IProbeAssembly probeAssembly)
        {
            var deviceForProbeAssembly = probeAssembly.ParentDevice;
            CurrentDevice = deviceForProbeAssembly;
        }

        public void UpdateCurrentDevice()
        {
            // Re-clips the current index after a removal. With three devices and index 2, removing
            // one clips the index to 1 and raises the event; an index still in range changes
            // nothing.
            SetCurrentDeviceIndex(_currentDeviceIndex, false);
        }

        /// <summary>
        /// Forces index 0 and raises the event even if the index was already 0, because after a
        /// rebuild the object at that slot is a new device.
        /// </summary>
        public void UpdateCurrentDeviceAfterChangingDevicesType()
        {
            // Force update current device when current device type had changed
            SetCurrentDeviceIndex(0, true);
        }

        private int FindDevice(IDevice deviceToFind)
        {
            for (var index = 0; index < _devices.Count; index++)
            {
                // Compares references, so only the same instance matches.
                if (_devices[index] == deviceToFind)
                    return index;
            }

            return -1;
        }

        private void SetCurrentDeviceIndex(int deviceIndex, bool forceChange)
        {
            // An empty list leaves the index untouched and raises nothing.
            if (_devices.Count == 0)
                return;

            var clippedValue = BaseUtilMath.Clipping.Clip(deviceIndex, 0, _devices.Count - 1);

            if (!forceChange && _currentDeviceIndex == clippedValue)
                return;

            _currentDeviceIndex = clippedValue;
            _multiDeviceFormationNotifier.SetCurrentDevice(_devices[_currentDeviceIndex]);

            RaiseCurrentDeviceChanged();
        }

        private void RaiseCurrentDeviceChanged()
        {
            CurrentDeviceChanged?.Invoke();
        }
    }
}
