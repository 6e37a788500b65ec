/*
 * Calls a callback whenever the group collection of any device changes or the device list itself
 * changes. The constructor subscribes to the Groups collection of every device present and to
 * DevicesChanged. When the device list changes, all group subscriptions are dropped and rebuilt
 * for the current devices, and the callback is invoked once. Dispose removes all subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    public sealed class MultiDeviceGroupQuantityNotifier : IDisposable
    {
        private readonly IDevices _devices;
        private readonly Action _onGroupsQuantityChanged;

        /// <summary>
        /// Groups collections subscribed to, kept so the exact instances can be unsubscribed even
        /// after the device list changes.
        /// </summary>
        private readonly List<IGroups> _groupsCollection = new List<IGroups>();

        public MultiDeviceGroupQuantityNotifier(IDevices devices, Action onGroupsQuantityChanged)
        {
            // Throws for null devices; a null callback is accepted and is simply never invoked.
            if (devices == null)
                throw new ArgumentNullException(nameof(devices));

            _devices = devices;
            _onGroupsQuantityChanged = onGroupsQuantityChanged;

            RegisterToEvents();

            _devices.DevicesChanged += OnDevicesChanged;
        }

        public void Dispose()
        {
            UnregisterFromEvents();
            _devices.DevicesChanged -= OnDevicesChanged;
        }

        private void RegisterToEvents()
        {
            foreach (var device in _devices.Items)
            {
                var groups = device.Groups;
                groups.CollectionChanged += OnGroupsCollectionChanged;
                _groupsCollection.Add(groups);
            }
        }

        private void UnregisterFromEvents()
        {
            foreach (var groups in _groupsCollection)
                groups.CollectionChanged -= OnGroupsCollectionChanged;
            _groupsCollection.Clear();
        }

        /// <summary>
        /// Any kind of collection change triggers the callback, whatever its action.
        /// </summary>
        private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _onGroupsQuantityChanged?.Invoke();
        }

        private void OnDevicesChanged()
        {
            UnregisterFromEvents();
            RegisterToEvents();
            // Invoked after re-subscribing, because adding or removing devices can change the
            // total number of groups.
            _onGroupsQuantityChanged?.Invoke();
        }
    }
}
