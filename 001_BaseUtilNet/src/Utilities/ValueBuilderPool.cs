using System;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Utilities
{
    /// <summary>
    /// Hands out one reusable value builder per value type, reset for each use. Each thread has its
    /// own pool, so a builder is never shared between threads.
    /// </summary>
    public class ValueBuilderPool
    {
        [ThreadStatic]
        private static ValueBuilderPool _instance;

        private readonly GenericTypePool _pool = new GenericTypePool();

        public static ValueBuilderPool Instance => _instance ?? (_instance = new ValueBuilderPool());

        /// <summary>
        /// The notification lock given to the choice value builders handed out (none unless set).
        /// </summary>
        public INotificationLock NotificationLock { get; set; }

        /// <summary>
        /// The pooled bounded value builder of T, reset, with the given log handler and the caller
        /// as owner name; the notification lock and value comparer of an earlier use are cleared.
        /// </summary>
        public BoundedValueBuilder<T> GetBoundedValueBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
            where T : IComparable
        {
            var builder = _pool.Get(() => new BoundedValueBuilder<T>()).Reset().SetValueComparer(null);
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = null;
            return builder;
        }

        /// <summary>
        /// The pooled observable value builder of T, prepared as GetBoundedValueBuilderInstance does.
        /// </summary>
        public ObservableValueBuilder<T> GetObservableValueBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
        {
            var builder = _pool.Get(() => new ObservableValueBuilder<T>()).Reset().SetValueComparer(null).SetNotificationLock(null);
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            return builder;
        }

        /// <summary>
        /// The pooled choice value builder of T, reset, with the given log handler, the caller as
        /// owner name and the pool's notification lock.
        /// </summary>
        public ChoiceValueBuilder<T> GetChoiceValueBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
        {
            var builder = _pool.Get(() => new ChoiceValueBuilder<T>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = NotificationLock;
            return builder;
        }
    }
}
