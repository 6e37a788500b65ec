/*
 * Raises PropertyChanged for a given sender object, but only while the notification lock reports
 * notifications enabled. Otherwise it queues the args by property name and subscribes to the
 * lock's state-change event. When the lock later reports enabled, the queued args are raised, the
 * queue is cleared and the handler is detached, so the subscription exists only while events are
 * pending. If no lock is supplied, a new NotificationLock is created and used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BaseUtil.Net.Lock
{
    public class PropertyChangedLockable
    {
        /// <summary>
        /// Pending args keyed by property name; it holds one entry per name, so repeated raises of
        /// a property while locked collapse to the latest args.
        /// </summary>
        private readonly Dictionary<string, PropertyChangedEventArgs> _delayedEvents;
        private readonly INotificationLock _notificationLock;
        private readonly object _sender;
        /// <summary>
        /// Keeps OnLockStateChanged attached at most once, since a second subscription would raise
        /// each queued event twice.
        /// </summary>
        private bool _isSubscribedToLockStateChanged;

        public event PropertyChangedEventHandler PropertyChanged;


        public PropertyChangedLockable(object sender, INotificationLock notificationLock = null)
        {
            if (sender == null)
                throw new ArgumentNullException("sender");

            _sender = sender;
            _notificationLock = notificationLock ?? new NotificationLock(null);
            _isSubscribedToLockStateChanged = false;
            _delayedEvents = new Dictionary<string, PropertyChangedEventArgs>();
        }

        internal INotificationLock NotificationLock => _notificationLock;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            if (_notificationLock.AreNotificationsEnabled)
            {
                DirectRaiseNotification(args);
            }
            else
            {
                // Overwrites any pending args for the same name. A null PropertyName is stored
                // under the empty name, since dictionary keys cannot be null.
                _delayedEvents[args.PropertyName ?? string.Empty] = args;
                SubscribeToLockStateChanged();
            }
        }

        private void DirectRaiseNotification(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(_sender, args);
        }

        private void OnLockStateChanged(bool newState)
        {
            // The newState argument is not used; the lock's current AreNotificationsEnabled is
            // checked again, so a state change that leaves notifications disabled keeps the queue
            // intact.
            if (_notificationLock.AreNotificationsEnabled)
            {
                foreach (PropertyChangedEventArgs e in _delayedEvents.Values)
                {
                    DirectRaiseNotification(e);
                }
                // The queue is cleared only after every entry is raised, then the handler is
                // detached; the next raise while locked subscribes again.
                _delayedEvents.Clear();
                UnsubscribeFromLockStateChanged();
            }
        }

        private void SubscribeToLockStateChanged()
        {
            if (!_isSubscribedToLockStateChanged)
            {
                _notificationLock.LockStateChanged += OnLockStateChanged;
                _isSubscribedToLockStateChanged = true;
            }
        }

        private void UnsubscribeFromLockStateChanged()
        {
            if (_isSubscribedToLockStateChanged)
            {
                _notificationLock.LockStateChanged -= OnLockStateChanged;
                _isSubscribedToLockStateChanged = false;
            }
        }

        internal IEnumerable<Delegate> GetPropertyChangedInvocationList()
        {
            // Returns null when no handler is attached.
            return PropertyChanged?.GetInvocationList();
        }
    }
}
