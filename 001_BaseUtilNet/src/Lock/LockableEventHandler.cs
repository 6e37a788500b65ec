/*
 * Raises an event for a sender, deferring it while an INotificationLock reports notifications
 * disabled and raising the deferred arguments once the lock re-enables. The generic class
 * subscribes to LockStateChanged only when something has been deferred and unsubscribes after the
 * flush, so an idle handler holds no subscription on the lock. With allowMultiEvent false only the
 * latest deferred argument is kept; the non-generic class uses that mode with EventArgs and raises
 * both the base event and its own LockableEvent for each delivery.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net.Lock
{
    public class LockableEventHandler : LockableEventHandler<System.EventArgs>
    {
        public event System.EventHandler LockableEvent;
        /// <summary>
        /// Passes allowMultiEvent false, so any number of RaiseEvent calls made while locked
        /// collapse into a single delivery when the lock is released.
        /// </summary>
        public LockableEventHandler(object sender, INotificationLock notificationLock = null) : base(sender, false, notificationLock){}

        public void RaiseEvent()
        {
            RaiseEvent(System.EventArgs.Empty);
        }

        protected override void DirectRaiseEvent(System.EventArgs args)
        {
            // Careful, we might spend X ticks subscribing/unsubscribing to the LockableEvent event everytime this happens...
            base.DirectRaiseEvent(args);
            LockableEvent?.Invoke(_sender, args);
        }

        /// <summary>
        /// Joins the base and derived subscriber lists; when one is null the other is returned as
        /// is, and the result is null only when both have no subscribers.
        /// </summary>
        internal override IEnumerable<System.Delegate> GetLockableEventInvocationList()
        {
	        IEnumerable<System.Delegate> baseInvocationList = base.GetLockableEventInvocationList();
	        System.Delegate[] invocationList = LockableEvent?.GetInvocationList();
	        if (baseInvocationList == null) return invocationList;
	        return invocationList == null ? baseInvocationList : baseInvocationList.Concat(invocationList);
        }
    }

    public class LockableEventHandler<TEventArgType> : System.IDisposable where TEventArgType : System.EventArgs
    {
        public event System.EventHandler<TEventArgType> LockableEvent;

        List<TEventArgType> _delayedEventArgs;
        INotificationLock _notificationLock;
        readonly System.Action<TEventArgType> _addDelayedEventDelegate;
        protected object _sender;
        bool _isSubscribedToLockStateChanged;
        
        public LockableEventHandler(object sender, bool allowMultiEvent, INotificationLock notificationLock = null)
        {
            if (sender == null)
            {
                throw new System.ArgumentNullException("sender");
            }

            _sender = sender;
            // Without a supplied lock a private NotificationLock is created that this class never
            // disables, so events are then raised directly.
            _notificationLock = notificationLock ?? new NotificationLock();
            _isSubscribedToLockStateChanged = false;
            _delayedEventArgs = new List<TEventArgType>();
            if (allowMultiEvent)
            {
                _addDelayedEventDelegate = arg => _delayedEventArgs.Add(arg);
            }
            else
            {
                _addDelayedEventDelegate = SingleEventAddDelayedEvent;
            }
        }

        public void Dispose()
        {
            if (_notificationLock != null)
            {
                UnsubscribeToLockStateChanged();
                _notificationLock = null;
            }

            if (_delayedEventArgs != null)
            {
                _delayedEventArgs.Clear();
                _delayedEventArgs = null;
            }

            _sender = null;
        }

        public void RaiseEvent(TEventArgType args)
        {
            if (_notificationLock.AreNotificationsEnabled)
            {
                DirectRaiseEvent(args);
            }
            else
            {
                _addDelayedEventDelegate(args);
                SubscribeToLockStateChanged();
            }
        }

        protected virtual void DirectRaiseEvent(TEventArgType args)
        {
            // Careful, we might spend X ticks subscribing/unsubscribing to the LockableEvent event everytime this happens...
            LockableEvent?.Invoke(_sender, args);
        }

        void OnLockStateChanged(bool newState)
        {
            if (_notificationLock == null) return;

            // Rechecks the lock instead of using newState; a transition to disabled leaves both
            // the queue and the subscription in place.
            if (_notificationLock.AreNotificationsEnabled)
            {
                foreach (TEventArgType args in _delayedEventArgs)
                {
                    DirectRaiseEvent(args);
                }
                _delayedEventArgs.Clear();
                UnsubscribeToLockStateChanged();
            }
        }

        /// <summary>
        /// Keeps at most one entry: the first deferral adds it and later ones overwrite it.
        /// Example: args A then B raised while locked deliver only B on release.
        /// </summary>
        void SingleEventAddDelayedEvent(TEventArgType arg)
        {
            if (_delayedEventArgs.Count == 0)
            {
                _delayedEventArgs.Add(arg);
            }
            else
            {
                _delayedEventArgs[0] = arg;
            }
        }

        internal virtual IEnumerable<System.Delegate> GetLockableEventInvocationList()
        {
	        return LockableEvent?.GetInvocationList();
        }

        /// <summary>
        /// The flag keeps a single subscription for a whole deferral period no matter how many
        /// events are deferred; UnsubscribeToLockStateChanged resets it after the flush.
        /// </summary>
        void SubscribeToLockStateChanged()
        {
            if (!_isSubscribedToLockStateChanged)
            {
                _notificationLock.LockStateChanged += OnLockStateChanged;
                _isSubscribedToLockStateChanged = true;
            }
        }

        void UnsubscribeToLockStateChanged()
        {
            if (_isSubscribedToLockStateChanged)
            {
                _notificationLock.LockStateChanged -= OnLockStateChanged;
                _isSubscribedToLockStateChanged = false;
            }
        }


    }
}
