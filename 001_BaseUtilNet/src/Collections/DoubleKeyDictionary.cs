/*
 * Keys values by a pair of keys by packing them into Tuple<TKey1, TKey2>, whose equality and hash
 * combine both parts with their default comparers. Each two-key member builds a fresh tuple and
 * forwards to the matching Dictionary member, so missing and duplicate keys behave exactly as in
 * the base Dictionary.
 */
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Collections {
    public class DoubleKeyDictionary<TKey1, TKey2, TValue> : Dictionary<Tuple<TKey1, TKey2>, TValue> {
        public DoubleKeyDictionary() : base() {
        }

        public DoubleKeyDictionary(int capacity) : base(capacity) {
        }

        public DoubleKeyDictionary(DoubleKeyDictionary<TKey1, TKey2, TValue> dictionary) : base(dictionary) {
        }

        public void Add(TKey1 key1, TKey2 key2, TValue value) {
            // Throws ArgumentException if the pair (key1, key2) is already present.
            Add(Tuple.Create(key1, key2), value);
        }

        public TValue this[TKey1 key1, TKey2 key2] {
            get {
                // Reading a missing pair throws KeyNotFoundException, while the setter adds the
                // pair or replaces its value.
                return this[Tuple.Create(key1, key2)];
            }
            set {
                this[Tuple.Create(key1, key2)] = value;
            }
        }

        public bool ContainsKey(TKey1 key1, TKey2 key2) {
            return ContainsKey(Tuple.Create(key1, key2));
        }

        public bool Remove(TKey1 key1, TKey2 key2) {
            return Remove(Tuple.Create(key1, key2));
        }

        public bool TryGetValue(TKey1 key1, TKey2 key2, out TValue value) {
            return TryGetValue(Tuple.Create(key1, key2), out value);
        }
    }
}
