/*
 * A notification switch that can be chained to a parent: its effective state,
 * AreNotificationsEnabled, is true only when its own flag is true and, if a parent exists, the
 * parent's state is also true. LockStateChanged subscribers receive the new effective state only
 * when it actually changes, whether through this lock's setter or through the parent's event.
 * GetLockedScope builds a scope from one action that disables the lock and one that re-enables it.
 */
using System;

namespace BaseUtil.Net.Lock
{
    public sealed class NotificationLock : INotificationLock, IDisposable
    {
        readonly INotificationLock _parentLock;
        readonly Func<bool> _areNotificationsEnabledDelegate;
        bool _areNotificationsEnabled = true;

        LockStateChangedDelegate _lockStateChangedDelegate;

        public event LockStateChangedDelegate LockStateChanged
        {
            add { _lockStateChangedDelegate += value; }
            remove { _lockStateChangedDelegate -= value; }
        }

        public int SubscribersCount
        {
            get
            {
                System.Delegate[] invocationList = _lockStateChangedDelegate?.GetInvocationList();
                if ( invocationList == null ) return 0;
                return invocationList.Length;
            }
        }

        public bool AreNotificationsEnabled
        {
            get
            {
                return _areNotificationsEnabledDelegate();
            }
            set
            {
                bool previousValue = AreNotificationsEnabled;
                // Compares against the own flag, not the combined value, so setting the same value
                // twice throws, while a child can still be disabled when its parent already is.
                if (_areNotificationsEnabled == value) throw new ArgumentException($"{nameof(AreNotificationsEnabled)} already {AreNotificationsEnabled}. Nested calls not supported");
                _areNotificationsEnabled = value;
                TriggerEventIfChanged(previousValue);
            }
        }

        public NotificationLock(INotificationLock parentLock = null)
        {
            _parentLock = parentLock;

            if (_parentLock != null)
            {
                _areNotificationsEnabledDelegate = () => _areNotificationsEnabled && _parentLock.AreNotificationsEnabled;
                _parentLock.LockStateChanged += OnParentLockStateChanged;
            }
            else
            {
                _areNotificationsEnabledDelegate = () => _areNotificationsEnabled;
            }
        }

        public IDisposable GetLockedScope()
        {
            // With the effective state already disabled a NullScope is returned, which avoids the
            // setter throwing on a repeated false and keeps an inner scope from re-enabling the
            // lock.
            if (!AreNotificationsEnabled) return NullScope.Instance;

            return new ScopeWrapper(() => AreNotificationsEnabled = false, () => AreNotificationsEnabled = true);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_parentLock != null) _parentLock.LockStateChanged -= OnParentLockStateChanged;
            }
        }

        void OnParentLockStateChanged(bool newState)
        {
            // The argument rebuilds the previous effective state: with the own flag true it was
            // the opposite of the parent's new state, otherwise false. Example: own flag true and
            // parent turning false gives previous true and current false, so false is raised.
            TriggerEventIfChanged(_areNotificationsEnabled && !newState);
        }

        void TriggerEventIfChanged(bool previousState)
        {
            if (previousState != AreNotificationsEnabled)
            {
                _lockStateChangedDelegate?.Invoke(AreNotificationsEnabled);
            }
        }
    }
}
