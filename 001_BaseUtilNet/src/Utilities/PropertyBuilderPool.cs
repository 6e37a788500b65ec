using System;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Presentation.Builder;

namespace BaseUtil.Net.Utilities
{
    /// <summary>
    /// Hands out one reusable property builder per kind and value type, reset for each use. Each
    /// thread has its own pool, so a builder is never shared between threads.
    /// </summary>
    public class PropertyBuilderPool
    {
        [ThreadStatic]
        private static PropertyBuilderPool _instance;

        private readonly GenericTypePool _pool = new GenericTypePool();

        public static PropertyBuilderPool Instance => _instance ?? (_instance = new PropertyBuilderPool());

        /// <summary>
        /// The notification lock given to the builders handed out (none unless set).
        /// </summary>
        public INotificationLock NotificationLock { get; set; }

        /// <summary>
        /// The pooled builder of a value property over an existing observable value, reset, with
        /// the given log handler, the caller as owner name and the pool's notification lock.
        /// </summary>
        public ValuePropertyBuilder<T> GetValuePropertyBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
        {
            var builder = _pool.Get(() => new ValuePropertyBuilder<T>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = NotificationLock;
            return builder;
        }

        /// <summary>
        /// The pooled builder of a numeric property over an existing bounded value, prepared as
        /// GetValuePropertyBuilderInstance does.
        /// </summary>
        public NumericPropertyBuilder<T> GetNumericPropertyBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
            where T : IComparable
        {
            var builder = _pool.Get(() => new NumericPropertyBuilder<T>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = NotificationLock;
            return builder;
        }

        /// <summary>
        /// The pooled builder of a choice property over an existing choice value, prepared as
        /// GetValuePropertyBuilderInstance does.
        /// </summary>
        public ChoicePropertyBuilder<T> GetChoicePropertyBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
        {
            var builder = _pool.Get(() => new ChoicePropertyBuilder<T>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = NotificationLock;
            return builder;
        }

        /// <summary>
        /// The pooled builder of a choice property presenting a T1 choice value as T2, prepared as
        /// GetValuePropertyBuilderInstance does.
        /// </summary>
        public ConvertibleChoicePropertyBuilder<T1, T2> GetConvertibleChoicePropertyBuilderInstance<T1, T2>(Action<string> logHandler = null, [CallerMemberName] string message = null)
        {
            var builder = _pool.Get(() => new ConvertibleChoicePropertyBuilder<T1, T2>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = NotificationLock;
            return builder;
        }

        /// <summary>
        /// The pooled builder of a value property and its observable value, reset, with the given
        /// log handler and the caller as owner name, and no notification lock.
        /// </summary>
        public LocalValuePropertyBuilder<T> GetLocalValuePropertyBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
        {
            var builder = _pool.Get(() => new LocalValuePropertyBuilder<T>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = null;
            return builder;
        }

        /// <summary>
        /// The pooled builder of a choice property and its choice value, prepared as
        /// GetLocalValuePropertyBuilderInstance does.
        /// </summary>
        public LocalChoicePropertyBuilder<T> GetLocalChoicePropertyBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
        {
            var builder = _pool.Get(() => new LocalChoicePropertyBuilder<T>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = null;
            return builder;
        }

        /// <summary>
        /// The pooled builder of a numeric property and its bounded value, prepared as
        /// GetLocalValuePropertyBuilderInstance does.
        /// </summary>
        public LocalNumericPropertyBuilder<T> GetLocalNumericPropertyBuilderInstance<T>(Action<string> logHandler = null, [CallerMemberName] string message = null)
            where T : IComparable
        {
            var builder = _pool.Get(() => new LocalNumericPropertyBuilder<T>()).Reset();
            builder.LogHandler = logHandler;
            builder.OwnerName = message;
            builder.NotificationLock = null;
            return builder;
        }
    }
}
