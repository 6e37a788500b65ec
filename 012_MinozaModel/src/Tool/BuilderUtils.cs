using System;
using BaseUtil.Net;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     Utility class used to create builders wrapped with scopes.
    /// </summary>
    public static class BuilderUtils
    {
        /// <summary>
        ///     Creates a <see cref="ValuePropertyBuilder{T}" /> wrapped inside a <see cref="ScopeWrapper" />.
        /// </summary>
        /// <typeparam name="T">The type of the property built.</typeparam>
        /// <param name="builder">Outputs the built <see cref="ValuePropertyBuilder{T}" />.</param>
        /// <param name="notificationLock">The notification lock used by the builder inside the scope.</param>
        /// <returns>A <see cref="ScopeWrapper" />.</returns>
        public static ScopeWrapper CreateValuePropertyBuilder<T>(out ValuePropertyBuilder<T> builder,
                                                                 INotificationLock notificationLock)
        {
            // The builder comes from a shared pool, so it may carry state from an earlier user;
            // the lock is swapped only while the returned scope is active.
            builder = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<T>(
                DiagnosticSingleton.HandlePropertyLogging, nameof(CreateValuePropertyBuilder));
            // The out parameter cannot be captured by a lambda, so the builder is copied into a
            // local for the enter and exit actions.
            var scopedBuilder = builder;
            // Captured now, before the scope is entered, so disposing the scope puts back whatever
            // lock the pooled builder held when it was handed out.
            var previousLock = builder.NotificationLock;
            // The first action installs the caller's lock and the second restores the previous
            // one; building outside the scope uses the pooled builder's own lock.
            return new ScopeWrapper(() => scopedBuilder.NotificationLock = notificationLock,
                                    () => scopedBuilder.NotificationLock = previousLock);
        }

        /// <summary>
        ///     Creates a <see cref="NumericPropertyBuilder{T}" /> wrapped inside a <see cref="ScopeWrapper" />.
        /// </summary>
        /// <typeparam name="T">The type of the property built.</typeparam>
        /// <param name="builder">Outputs the built <see cref="NumericPropertyBuilder{T}" />.</param>
        /// <param name="notificationLock">The notification lock used by the builder inside the scope.</param>
        /// <returns>A <see cref="ScopeWrapper" />.</returns>
        public static ScopeWrapper CreateNumericPropertyBuilder<T>(out NumericPropertyBuilder<T> builder,
                                                                   INotificationLock notificationLock)
            where T : IComparable
        {
            // Same pattern as the value builder: pooled instance, lock swapped only for the life
            // of the scope.
            builder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<T>(
                DiagnosticSingleton.HandlePropertyLogging, nameof(CreateNumericPropertyBuilder));
            // Local copy because the out parameter cannot be captured by the lambdas.
            var scopedBuilder = builder;
            // Remembered before entering the scope so the exit action can restore it.
            var previousLock = builder.NotificationLock;
            return new ScopeWrapper(() => scopedBuilder.NotificationLock = notificationLock,
                                    () => scopedBuilder.NotificationLock = previousLock);
        }

        /// <summary>
        ///     Creates a <see cref="ChoiceValueBuilder{T}" /> wrapped inside a <see cref="ScopeWrapper" />.
        /// </summary>
        /// <typeparam name="T">The type of the property built.</typeparam>
        /// <param name="builder">Outputs the built <see cref="ChoiceValueBuilder{T}" />.</param>
        /// <param name="notificationLock">The notification lock used by the builder inside the scope.</param>
        /// <returns>A <see cref="ScopeWrapper" />.</returns>
        public static ScopeWrapper CreateChoiceValueBuilder<T>(out ChoiceValueBuilder<T> builder,
                                                               INotificationLock notificationLock)
        {
            // This one comes from the value pool rather than the property pool; the scope handling
            // is the same.
            builder = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<T>(
                DiagnosticSingleton.HandlePropertyLogging, nameof(CreateChoiceValueBuilder));
            // Local copy because the out parameter cannot be captured by the lambdas.
            var scopedBuilder = builder;
            var previousLock = builder.NotificationLock;
            return new ScopeWrapper(() => scopedBuilder.NotificationLock = notificationLock,
                                    () => scopedBuilder.NotificationLock = previousLock);
        }

        /// <summary>
        ///     Creates a <see cref="ChoicePropertyBuilder{T}" /> wrapped inside a <see cref="ScopeWrapper" />.
        /// </summary>
        /// <typeparam name="T">The type of the property built.</typeparam>
        /// <param name="builder">Outputs the built <see cref="ChoicePropertyBuilder{T}" />.</param>
        /// <param name="notificationLock">The notification lock used by the builder inside the scope.</param>
        /// <returns>A <see cref="ScopeWrapper" />.</returns>
        public static ScopeWrapper CreateChoicePropertyBuilder<T>(out ChoicePropertyBuilder<T> builder,
                                                                  INotificationLock notificationLock)
        {
            // Pooled choice property builder; lock swapped only while the scope is active.
            builder = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<T>(
                DiagnosticSingleton.HandlePropertyLogging, nameof(CreateChoicePropertyBuilder));
            var scopedBuilder = builder;
            var previousLock = builder.NotificationLock;
            return new ScopeWrapper(() => scopedBuilder.NotificationLock = notificationLock,
                                    () => scopedBuilder.NotificationLock = previousLock);
        }

        /// <summary>
        ///     Creates a <see cref="ObservableValueBuilder{T}" /> wrapped inside a <see cref="ScopeWrapper" />.
        /// </summary>
        /// <typeparam name="T">The type of the property built.</typeparam>
        /// <param name="builder">Outputs the built <see cref="ObservableValueBuilder{T}" />.</param>
        /// <param name="notificationLock">The notification lock used by the builder inside the scope.</param>
        /// <returns>A <see cref="ScopeWrapper" />.</returns>
        public static ScopeWrapper CreateObservableValueBuilder<T>(out ObservableValueBuilder<T> builder,
                                                                   INotificationLock notificationLock)
        {
            // Pooled observable value builder from the value pool; lock swapped only while the
            // scope is active.
            builder = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<T>(
                DiagnosticSingleton.HandlePropertyLogging, nameof(CreateObservableValueBuilder));
            var scopedBuilder = builder;
            var previousLock = builder.NotificationLock;
            return new ScopeWrapper(() => scopedBuilder.NotificationLock = notificationLock,
                                    () => scopedBuilder.NotificationLock = previousLock);
        }

        /// <summary>
        ///     Creates a <see cref="LocalValuePropertyBuilder{T}" /> wrapped inside a <see cref="ScopeWrapper" />.
        /// </summary>
        /// <typeparam name="T">The type of the property built.</typeparam>
        /// <param name="builder">Outputs the built <see cref="LocalValuePropertyBuilder{T}" />.</param>
        /// <param name="notificationLock">The notification lock used by the builder inside the scope.</param>
        /// <returns>A <see cref="ScopeWrapper" />.</returns>
        public static ScopeWrapper CreateLocalValuePropertyBuilder<T>(out LocalValuePropertyBuilder<T> builder,
                                                                      INotificationLock notificationLock)
        {
            // Pooled local value property builder; lock swapped only while the scope is active.
            builder = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<T>(
                DiagnosticSingleton.HandlePropertyLogging, nameof(CreateLocalValuePropertyBuilder));
            var scopedBuilder = builder;
            var previousLock = builder.NotificationLock;
            return new ScopeWrapper(() => scopedBuilder.NotificationLock = notificationLock,
                                    () => scopedBuilder.NotificationLock = previousLock);
        }

        /// <summary>
        ///     Creates a local <see cref="NumericPropertyBuilder{T}" /> wrapped inside a <see cref="ScopeWrapper" />.
        /// </summary>
        /// <typeparam name="T">The type of the property built.</typeparam>
        /// <param name="builder">Outputs the built <see cref="LocalNumericPropertyBuilder{T}" />.</param>
        /// <param name="notificationLock">The notification lock used by the builder inside the scope.</param>
        /// <returns>A <see cref="ScopeWrapper" />.</returns>
        public static ScopeWrapper CreateLocalNumericPropertyBuilder<T>(out LocalNumericPropertyBuilder<T> builder,
                                                                        INotificationLock notificationLock)
            where T : IComparable
        {
            // Pooled local numeric builder; T must be IComparable as for the non-local numeric
            // builder.
            builder = PropertyBuilderPool.Instance.GetLocalNumericPropertyBuilderInstance<T>(
                DiagnosticSingleton.HandlePropertyLogging, nameof(CreateLocalNumericPropertyBuilder));
            var scopedBuilder = builder;
            // Remembered before entering the scope so the exit action can restore it.
            var previousLock = builder.NotificationLock;
            return new ScopeWrapper(() => scopedBuilder.NotificationLock = notificationLock,
                                    () => scopedBuilder.NotificationLock = previousLock);
        }
    }
}
