#region using

using System.Collections.Generic;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Presentation;

#endregion

namespace BaseUtil.Net.Value.Builder
{
    /// <summary>
    /// Static factory that picks a default strategy from the runtime type of a dynamic argument.
    /// The typed private overloads below do the actual building.
    /// </summary>
    internal static class DefaultIncrementStrategyFactory<T> where T : System.IComparable
    {
        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution">An object that represent a valid resolution for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        public static RatioStrategy<T> CreateRatioStrategy(dynamic resolution, INotificationLock notificationLock)
        {
            // The dynamic argument makes overload resolution happen at run time, so this call goes
            // to the private overload that matches the argument's actual numeric type. The result
            // is null when T is not that same type, because each overload converts with "as".
            return CreateRatioStrategy(resolution, notificationLock);
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T .</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        public static PredefinedStrategy<T> CreatePredefinedStrategy(dynamic sourceValue, INotificationLock notificationLock)
        {
            // Resolved at run time in the same way as CreateRatioStrategy. The value of
            // sourceValue is not used; only its runtime type selects the overload, and the result
            // is null when that type is not T.
            return CreatePredefinedStrategy(sourceValue, notificationLock);
        }

        #region RatioStrategy

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(int resolution, INotificationLock notificationLock)
        {
            // Default source values are the three powers of ten, 1, 10 and 100. The same three
            // appear in every numeric overload below.
            var sourceValues = new List<int> { 1, 10, 100 };
            // "as" gives null instead of throwing when T is not int, so callers must be ready for
            // a null strategy.
            var strategy = new RatioStrategy<int>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(uint resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<uint> { 1, 10, 100 };
            var strategy = new RatioStrategy<uint>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(short resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<short> { 1, 10, 100 };
            var strategy = new RatioStrategy<short>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(ushort resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<ushort> { 1, 10, 100 };
            var strategy = new RatioStrategy<ushort>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(long resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<long> { 1, 10, 100 };
            var strategy = new RatioStrategy<long>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(ulong resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<ulong> { 1, 10, 100 };
            var strategy = new RatioStrategy<ulong>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(byte resolution, INotificationLock notificationLock)
        {
            // 100 fits in both byte and sbyte, so the same defaults are valid for the 8-bit types.
            var sourceValues = new List<byte> { 1, 10, 100 };
            var strategy = new RatioStrategy<byte>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;
            
            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(sbyte resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<sbyte> { 1, 10, 100 };
            var strategy = new RatioStrategy<sbyte>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(double resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<double> { 1, 10, 100 };
            var strategy = new RatioStrategy<double>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;
            
            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(float resolution, INotificationLock notificationLock)
        {
            var sourceValues = new List<float> { 1, 10, 100 };
            var strategy = new RatioStrategy<float>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;
            
            return strategy;
        }

        /// <summary>
        ///     Create a RatioStrategy with default source values for the given type.
        ///     <seealso cref="RatioStrategy{T}" />
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created RatioStrategy instance.</returns>
        [System.Obsolete("RatioStrategy is now obsolete. Use at your own risks and perils.")]
        private static RatioStrategy<T> CreateRatioStrategy(decimal resolution, INotificationLock notificationLock)
        {
            // new decimal(10, 0, 0, false, 0) is 10 with scale 0, so the list holds 1, 10 and 100
            // like the other overloads.
            var sourceValues = new List<decimal> { decimal.One, new decimal(10, 0, 0, false, 0), new decimal(100, 0, 0, false, 0) };
            var strategy = new RatioStrategy<decimal>(resolution, sourceValues, notificationLock) as RatioStrategy<T>;
            
            return strategy;
        }

        #endregion


        #region PredefinedStrategy

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(int sourceValue, INotificationLock notificationLock)
        {
            // The only default step is 1. The sourceValue parameter serves only to select this
            // overload and its value is never read.
            var sourceValues = new List<int> { 1 };
            var strategy = new PredefinedStrategy<int>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(uint sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<uint> { 1 };
            var strategy = new PredefinedStrategy<uint>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(short sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<short> { 1 };
            var strategy = new PredefinedStrategy<short>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(ushort sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<ushort> { 1 };
            var strategy = new PredefinedStrategy<ushort>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(long sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<long> { 1 };
            var strategy = new PredefinedStrategy<long>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(ulong sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<ulong> { 1 };
            var strategy = new PredefinedStrategy<ulong>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(byte sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<byte> { 1 };
            var strategy = new PredefinedStrategy<byte>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(sbyte sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<sbyte> { 1 };
            var strategy = new PredefinedStrategy<sbyte>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(double sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<double> { 1 };
            var strategy = new PredefinedStrategy<double>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(float sourceValue, INotificationLock notificationLock)
        {
            var sourceValues = new List<float> { 1 };
            var strategy = new PredefinedStrategy<float>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }

        /// <summary>
        ///     Create a PredefinedStrategy with default source values for the given type.
        ///     <seealso cref="PredefinedStrategy{T}" />
        /// </summary>
        /// <param name="sourceValue">An object that represent a valid from value for the type T.</param>
        /// <param name="notificationLock"> An object used to lock dynamic notifications. </param>
        /// <returns>The created PredefinedStrategy instance.</returns>
        private static PredefinedStrategy<T> CreatePredefinedStrategy(decimal sourceValue, INotificationLock notificationLock)
        {
            // Unlike the other types, the decimal default step is fractional: 10 with scale 1 is
            // 1.0.
            var sourceValues = new List<decimal> { new decimal(10, 0, 0, false, 1) };
            var strategy = new PredefinedStrategy<decimal>(sourceValues, notificationLock) as PredefinedStrategy<T>;

            return strategy;
        }
        #endregion
    }
}
