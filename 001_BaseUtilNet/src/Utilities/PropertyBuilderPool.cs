using System;
using System.Runtime.CompilerServices;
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
