/*
 * Presents the formation state of whichever device is current behind one stable object. Its
 * properties and GetContextSelector read through to that device's groups formation notifier, and
 * it re-raises that notifier's CurrentFormationTypeChanged event. SetCurrentDevice moves the
 * subscription from the old notifier to the new one and raises the event once for the switch. A
 * device must be set before the pass-through members are read.
 */
using System;
using Minoza.Model;

namespace Minoza.Model.UltrasoundTechnology
{
    internal class MultiDeviceFormationNotifier : IMultiDeviceFormationNotifier
    {
        #region Fields & Attribues

        private ICurrentFormationNotifier _currentFormationNotifier;

        #endregion

        #region IFormationNotifier implementation

        public event Action CurrentFormationTypeChanged;

        public bool IsValid => _currentFormationNotifier.IsValid;

        public FormationType CurrentGroupCurrentFormationType => _currentFormationNotifier.CurrentGroupCurrentFormationType;
        public IFormationSettings CurrentGroupFormationSettings => _currentFormationNotifier.CurrentGroupFormationSettings;

        #endregion

        #region Public Methods

        public IContextSelector GetContextSelector()
        {
            return _currentFormationNotifier.GetContextSelector();
        }

        #endregion

        #region IMultiDeviceFormationNotifier implementation

        /// <summary>
        /// A null device is ignored and the previous notifier is kept. Setting the same notifier
        /// again raises nothing.
        /// </summary>
        public void SetCurrentDevice(IInternalDevice currentDevice)
        {
            if(currentDevice == null)
            {
                return;
            }

            var newGroupsFormation = currentDevice.Groups.CurrentFormationNotifier;
            if (ReferenceEquals(_currentFormationNotifier, newGroupsFormation))
            {
                return;
            }

            // Unsubscribing before the swap stops the old notifier from raising events through
            // this object.
            UnsubscribeFromGroupsFormationNotifier();
            _currentFormationNotifier = currentDevice.Groups.CurrentFormationNotifier;
            SubscribeToGroupsFormationNotifier();
            // Raised on every switch, because values that listeners read earlier came from the
            // previous device.
            RaiseCurrentFormationTypeChanged();
        }

        #endregion

        #region Private Methods

        private void RaiseCurrentFormationTypeChanged()
        {
            CurrentFormationTypeChanged?.Invoke();
        }

        private void SubscribeToGroupsFormationNotifier()
        {
            if(_currentFormationNotifier != null)
            {
                _currentFormationNotifier.CurrentFormationTypeChanged += OnFormationChanged;
            }
        }

        private void UnsubscribeFromGroupsFormationNotifier()
        {
            if(_currentFormationNotifier != null)
            {
                _currentFormationNotifier.CurrentFormationTypeChanged -= OnFormationChanged;
            }
        }

        /// <summary>
        /// Relaying here lets subscribers attach once, whichever device is current.
        /// </summary>
        private void OnFormationChanged()
        {
            RaiseCurrentFormationTypeChanged();
        }

        #endregion
    }
}
