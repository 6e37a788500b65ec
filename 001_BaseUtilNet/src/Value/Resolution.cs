/*
 * Defines the abstract resolution contract: the step value, adjustment of values to it, and
 * validation. The Changed event is routed through a LockableEventHandler tied to a
 * NotificationLock. While a scope from GetLockedScope is open, RaiseResolutionChanged is deferred
 * according to the lock rules. The convenience overloads fill in the current Value as the
 * resolution.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Value
{
    public abstract class Resolution<T> : IDisposable where T : IComparable
    {
        /// <summary>
        /// Wraps the optional outer lock passed to the constructor; a null argument is passed
        /// straight through.
        /// </summary>
        private readonly NotificationLock _notificationLock;
        /// <summary>
        /// Owns the subscriber list; adding and removing handlers go through it rather than a plain
        /// event field.
        /// </summary>
        private readonly LockableEventHandler _changedHandler;

        public abstract T Value { set; get; }
        public abstract bool IsValueValid { get; }

        public event EventHandler Changed
        {
            add { _changedHandler.LockableEvent += value; }
            remove { _changedHandler.LockableEvent -= value; }
        }

        public abstract T GetAdjustedValue(T value, T resolution, out bool adjusted);

        /// <summary>
        /// Uses the current Value as the resolution, so derived classes only implement the
        /// three-argument form.
        /// </summary>
        public virtual T GetAdjustedValue(T value, out bool adjusted)
        {
            return GetAdjustedValue(value, Value, out adjusted);
        }

        public abstract void ValidateValue(T value);
        public abstract void ValidateValues(IEnumerable<T> values, T resolution);

        public virtual void ValidateValues(IEnumerable<T> values)
        {
            ValidateValues(values, Value);
        }

        public abstract void ValidateConstruction(T resolution);
        public abstract bool IsResolutionEquals(T newResolution);

        protected Resolution(INotificationLock notificationLock = null)
        {
            // The lock must exist before the handler, because the handler is built from it.
            _notificationLock = new NotificationLock(notificationLock);
            _changedHandler = new LockableEventHandler(this, _notificationLock);
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event if it was not locked when this method was called. If it was locked,
        /// the <see cref="Changed"/> event will be raised when the lock is removed.
        /// </summary>
        public void RaiseResolutionChanged()
        {
            _changedHandler.RaiseEvent();
        }

        public IDisposable GetLockedScope()
        {
            return _notificationLock.GetLockedScope();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the lock before the handler. With disposing false, nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _notificationLock.Dispose();
                _changedHandler.Dispose();
            }
        }
    }
}
