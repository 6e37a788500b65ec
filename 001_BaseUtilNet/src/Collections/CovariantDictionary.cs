/*
 * Stores TDerived values in an ordinary Dictionary while also letting them be read through
 * IReadOnlyDictionary<TKey, TBase>, so code that expects base-typed values sees the same live
 * entries without a copy. The explicit interface members forward to the inherited indexer, Keys
 * and Values and upcast each value on the way out. Enumeration through the base-typed interface
 * wraps the inherited Dictionary enumerator in CovariantKeyValuePairEnumerator, which rebuilds
 * each pair with its value typed as TBase. All writes still go through the Dictionary<TKey,
 * TDerived> surface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net.Collections {
    public sealed class CovariantDictionary<TKey, TBase, TDerived> : Dictionary<TKey, TDerived>, IReadOnlyDictionary<TKey, TBase>
        where TBase : class
        where TDerived : TBase {
        /// <summary>
        /// Uses the inherited indexer, so a missing key throws KeyNotFoundException just as it does
        /// on the Dictionary itself.
        /// </summary>
        TBase IReadOnlyDictionary<TKey, TBase>.this[TKey key] => this[key];
        IEnumerable<TKey> IReadOnlyDictionary<TKey, TBase>.Keys => Keys;
        /// <summary>
        /// Cast is lazy, so each enumeration walks the current Values of the dictionary rather than
        /// a snapshot.
        /// </summary>
        IEnumerable<TBase> IReadOnlyDictionary<TKey, TBase>.Values => Values.Cast<TBase>();

        public CovariantDictionary() {
        }

        public CovariantDictionary(int capacity) : base(capacity) {
        }

        public CovariantDictionary(IEqualityComparer<TKey> comparer) : base(comparer) {
        }

        public CovariantDictionary(IDictionary<TKey, TDerived> dictionary) : base(dictionary) {
        }

        public CovariantDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) {
        }

        public CovariantDictionary(IDictionary<TKey, TDerived> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary, comparer) {
        }

        /// <summary>
        /// Overloads the inherited TryGetValue(TKey, out TDerived) and also satisfies
        /// IReadOnlyDictionary&lt;TKey, TBase&gt;; the compiler picks one by the type of the out
        /// variable.
        /// </summary>
        public bool TryGetValue(TKey key, out TBase value) {
            if (base.TryGetValue(key, out var derived)) {
                value = derived;
                return true;
            }

            // TBase is a class, so a miss yields null.
            value = default;
            return false;
        }

        IEnumerator<KeyValuePair<TKey, TBase>> IEnumerable<KeyValuePair<TKey, TBase>>.GetEnumerator() {
            // The inherited GetEnumerator returns Dictionary's struct enumerator; it is boxed once
            // into the wrapper's field, so MoveNext and Current act on that one copy.
            return new CovariantKeyValuePairEnumerator<TKey, TBase, TDerived>(GetEnumerator());
        }
    }

    internal sealed class CovariantKeyValuePairEnumerator<TKey, TBase, TDerived> : IEnumerator<KeyValuePair<TKey, TBase>>
        where TDerived : TBase {
        private readonly IEnumerator<KeyValuePair<TKey, TDerived>> _derivedTypeEnumerator;

        public CovariantKeyValuePairEnumerator(IEnumerator<KeyValuePair<TKey, TDerived>> derivedTypeEnumerator) {
            if (derivedTypeEnumerator == null) throw new ArgumentNullException(nameof(derivedTypeEnumerator));
            _derivedTypeEnumerator = derivedTypeEnumerator;
        }

        public KeyValuePair<TKey, TBase> Current {
            get {
                var current = _derivedTypeEnumerator.Current;
                // A new pair is built on every read of Current, holding the same key and the value
                // upcast to TBase.
                return new KeyValuePair<TKey, TBase>(current.Key, current.Value);
            }
        }

        object IEnumerator.Current => ((IEnumerator<KeyValuePair<TKey, TBase>>)this).Current;

        public void Dispose() {
            _derivedTypeEnumerator.Dispose();
        }

        public bool MoveNext() {
            return _derivedTypeEnumerator.MoveNext();
        }

        public void Reset() {
            _derivedTypeEnumerator.Reset();
        }
    }
}
