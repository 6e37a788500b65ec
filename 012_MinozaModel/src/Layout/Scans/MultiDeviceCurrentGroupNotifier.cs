/*
 * Tracks the selected group of whichever device is current and calls a callback when that group
 * changes. The change can come from the current device's group selection or from a switch to
 * another device. BindToConfiguration stores the selector and the callback, records the starting
 * group without calling the callback, and subscribes to device and group-selection events. On a
 * device switch, the group is re-read and the group-selection subscription moves to the new
 * device. UnbindFromConfiguration and Dispose remove every subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    public sealed class MultiDeviceCurrentGroupNotifier : IDisposable
    {
        private IDeviceSelector _deviceSelector;

        /// <summary>
        /// Group selections currently subscribed to, kept so each one can be unsubscribed later.
        /// </summary>
        private readonly List<IChoiceProperty<IGroup>> _groupSelectors = new List<IChoiceProperty<IGroup>>();
        private Action _onCurrentGroupChanged;
        private IGroup _currentGroup;

        public IGroup CurrentGroup => _currentGroup;

        public void BindToConfiguration(IDeviceSelector deviceSelector, Action onCurrentGroupChanged)
        {
            // A null selector or callback returns without binding or throwing.
            if (deviceSelector == null)
                return;

            if (onCurrentGroupChanged == null)
                return;

            _deviceSelector = deviceSelector;
            _onCurrentGroupChanged = onCurrentGroupChanged;

            // The starting group is recorded without invoking the callback, so the callback fires
            // only on later changes.
            _currentGroup = _deviceSelector.CurrentDevice.Groups.CurrentSelection.Value;

            RegisterToDeviceEvents();
            RegisterToGroupsEvents();
        }

        public void UnbindFromConfiguration()
        {
            UnregisterFromGroupsEvents();
            UnregisterFromDeviceEvents();
            _groupSelectors.Clear();

            _deviceSelector = null;
            _onCurrentGroupChanged = null;
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        private void RegisterToDeviceEvents()
        {
            _deviceSelector.CurrentDeviceChanged += OnCurrentDeviceChanged;
        }

        private void UnregisterFromDeviceEvents()
        {
            if (_deviceSelector != null)
                _deviceSelector.CurrentDeviceChanged -= OnCurrentDeviceChanged;
        }

        private void RegisterToGroupsEvents()
        {
            var currentSelection = _deviceSelector.CurrentDevice.Groups.CurrentSelection;
            _groupSelectors.Add(currentSelection);
            currentSelection.PropertyChanged += OnCurrentGroupChanged;
        }

        private void UnregisterFromGroupsEvents()
        {
            foreach (var groupSelector in _groupSelectors)
                groupSelector.PropertyChanged -= OnCurrentGroupChanged;
            _groupSelectors.Clear();
        }

        private void OnCurrentGroupChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the selection's Value property means a new group was chosen.
            if (e.PropertyName != "Value")
                return;

            UpdateCurrentGroup();
        }

        private void UpdateCurrentGroup()
        {
            IGroup currentGroupValue = _deviceSelector.CurrentDevice.Groups.CurrentSelection.Value;
            // Reference comparison: the callback fires only when a different group instance
            // becomes current.
            if (_currentGroup == currentGroupValue)
                return;

            _currentGroup = currentGroupValue;
            _onCurrentGroupChanged?.Invoke();
        }

        private void OnCurrentDeviceChanged()
        {
            // The group is read through the selector's new current device before the subscription
            // moves to that device's selection.
            UpdateCurrentGroup();
            UnregisterFromGroupsEvents();
            RegisterToGroupsEvents();
        }
    }
}
