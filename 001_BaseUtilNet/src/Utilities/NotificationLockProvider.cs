/*
 * Wraps one NotificationLock, built with a null argument, exposing it as PropertyChangedLock and
 * handing out locked scopes from it; the static Instance is created once when the type is first
 * used.
 */
using BaseUtil.Net.Lock;
using System;

namespace BaseUtil.Net.Utilities
{
    public class NotificationLockProvider : INotificationLockProvider, IDisposable
    {
        public static NotificationLockProvider Instance { get; }

        private readonly NotificationLock _propertyChangedLock;

        static NotificationLockProvider()
        {
            Instance = new NotificationLockProvider();
        }

        public INotificationLock PropertyChangedLock => _propertyChangedLock;

        public NotificationLockProvider()
        {
            _propertyChangedLock = new NotificationLock(null);
        }

        public IDisposable GetDisablePropertyChangedScope()
        {
            return _propertyChangedLock.GetLockedScope();
        }

        /// <summary>
        /// Disposing Instance disposes the lock that every user of Instance shares.
        /// </summary>
        public void Dispose()
        {
            _propertyChangedLock.Dispose();
        }
    }
}
