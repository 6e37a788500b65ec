/*
 * Wraps an ObservableDictionary<TKey, TDerived> so it can also be read as
 * IObservableReadOnlyDictionary<TKey, TBase>. Base-typed reads, lookups and enumeration forward to
 * the derived-typed members and upcast the results, while changes still go through the
 * derived-typed base class.
 */
using System.Collections;
using System.Collections.Generic;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Collections{
    /// <summary>
    /// 会发出变更通知的协变字典类，当对该字典其中的值进行写操作时，会自动向上层类发出变更通知事件
    /// 该类的协变功能与 CovariantDictionary 类相同
    /// </summary>
    public sealed class ObservableCovariantDictionary<TKey, TBase, TDerived> : ObservableDictionary<TKey, TDerived>, IObservableReadOnlyDictionary<TKey, TBase>
        where TBase : class
        where TDerived : class, TBase {
        TBase IReadOnlyDictionary<TKey, TBase>.this[TKey key] => this[key];
        /// <summary>
        /// Returning Values directly depends on IEnumerable covariance, which needs TDerived to be
        /// a reference type; that is why TDerived has the class constraint.
        /// </summary>
        IEnumerable<TBase> IReadOnlyDictionary<TKey, TBase>.Values => Values;

        /// <summary>
        /// Passing null means no notification lock is given to the base.
        /// </summary>
        public ObservableCovariantDictionary()
            : base(null) {
        }

        public ObservableCovariantDictionary(INotificationLock notificationLock)
            : base(notificationLock) {
        }

        public ObservableCovariantDictionary(IDictionary<TKey, TDerived> source)
            : base(source, null) {
        }

        public ObservableCovariantDictionary(IDictionary<TKey, TDerived> source, INotificationLock notificationLock)
            : base(source, notificationLock) {
        }

        public bool TryGetValue(TKey key, out TBase value) {
            if (base.TryGetValue(key, out var derived)) {
                value = derived;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a TBase that is not a TDerived; null passes the
        /// cast.
        /// </summary>
        public bool ContainsValue(TBase value) => base.ContainsValue((TDerived)value);

        IEnumerator<KeyValuePair<TKey, TBase>> IEnumerable<KeyValuePair<TKey, TBase>>.GetEnumerator() {
            // The cast picks the base's derived-typed enumerator rather than this TBase one, so
            // the call does not recurse.
            return new CovariantKeyValuePairEnumerator<TKey, TBase, TDerived>(((IEnumerable<KeyValuePair<TKey, TDerived>>)this).GetEnumerator());
        }
    }
}
