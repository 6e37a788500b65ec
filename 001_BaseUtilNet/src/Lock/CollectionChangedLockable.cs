/*
 * Raises collection-change notifications on behalf of a sender object, holding them back while its
 * notification lock is disabled and replaying them in arrival order once it is re-enabled. The
 * constructor wraps any given lock in a child NotificationLock, so disabling either the parent or
 * the child delays events, and it listens to that lock's LockStateChanged to know when to flush.
 * RaiseCollectionChanged goes through a swappable handler: normally the accumulating one, or null
 * inside a GetLockedScopeNoAccumulation scope, so events are dropped there instead of queued.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BaseUtil.Net.Lock
{
    public class CollectionChangedLockable : System.IDisposable
    {
        delegate void RaiseCollectionChangedDelegate(NotifyCollectionChangedEventArgs args);

        RaiseCollectionChangedDelegate _raiseCollectionChangedHandler;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        readonly List<NotifyCollectionChangedEventArgs> _delayedEvents;
        readonly NotificationLock _notificationLock;
        readonly object _sender;

        bool _isEventEnabled;

        internal CollectionChangedLockable(object sender, INotificationLock notificationLock = null)
        {
            if (sender == null)
            {
                throw new System.ArgumentNullException("sender");
            }

            _sender = sender;
            _notificationLock = new NotificationLock(notificationLock);
            // Cached copy of the combined lock state, kept in step by OnLockStateChanged; starting
            // from the lock's current value means an instance built under an already disabled
            // parent queues events from the start.
            _isEventEnabled = _notificationLock.AreNotificationsEnabled;
            _delayedEvents = new List<NotifyCollectionChangedEventArgs>();
            _notificationLock.LockStateChanged += OnLockStateChanged;
            _raiseCollectionChangedHandler = RaiseCollectionChangedWithAccumulation;
        }
        
        internal void RaiseCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            _raiseCollectionChangedHandler?.Invoke(args);
        }

        internal System.IDisposable GetLockedScope() => _notificationLock.GetLockedScope();

        public System.IDisposable GetLockedScopeNoAccumulation()
        {
            // When the handler is already null because an outer no-accumulation scope is active, a
            // NullScope is returned so the inner scope has no restore action that could switch
            // accumulation back on before the outer scope ends.
            if (_raiseCollectionChangedHandler == null) return NullScope.Instance;

            return new ScopeWrapper(
	            () => _raiseCollectionChangedHandler = null,
                () => _raiseCollectionChangedHandler = RaiseCollectionChangedWithAccumulation);
        }

        internal IEnumerable<System.Delegate> GetCollectionChangedInvocationList()
        {
            return CollectionChanged?.GetInvocationList();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_notificationLock != null)
                {
                    _notificationLock.LockStateChanged -= OnLockStateChanged;
                    _notificationLock.Dispose();
                }
            }
        }

        void RaiseCollectionChangedWithAccumulation(NotifyCollectionChangedEventArgs args)
        {
            if (_isEventEnabled)
            {
                DirectRaiseNotification(args);
            }
            else _delayedEvents.Add(args);
        }

        void DirectRaiseNotification(NotifyCollectionChangedEventArgs args)
        {
            // Careful, we might spend X ticks subscribing/unsubscribing to the CollectionChanged event everytime this happens...
            CollectionChanged?.Invoke(_sender, args);
        }

        /// <summary>
        /// Replays the queued events only on a transition to enabled and then empties the queue; a
        /// transition to disabled just records the new state.
        /// </summary>
        void OnLockStateChanged(bool newState)
        {
            _isEventEnabled = newState;
            if (_isEventEnabled)
            {
                foreach (NotifyCollectionChangedEventArgs args in _delayedEvents)
                {
                    DirectRaiseNotification(args);
                }
                _delayedEvents.Clear();
            }
        }
    }
}
