/*
 * Compares two read-only dictionaries entry by entry, using either the default or a supplied value
 * comparer, with shortcuts for null, the same instance and differing counts.
 */
using System.Collections.Generic;

namespace BaseUtil.Net.Collections {
    public static class DictionaryExtensions {
        public static bool ContentEquals<KeyType, ValueType>(this IReadOnlyDictionary<KeyType, ValueType> dictionary, IReadOnlyDictionary<KeyType, ValueType> other) {
            return ContentEquals(dictionary, other, EqualityComparer<ValueType>.Default);
        }

        public static bool ContentEquals<KeyType, ValueType>(this IReadOnlyDictionary<KeyType, ValueType> dictionary, IReadOnlyDictionary<KeyType, ValueType> other, IEqualityComparer<ValueType> valueComparer) {
            if (other == null) {
                return false;
            }

            if (dictionary == other) {
                return true;
            }

            // Equal counts plus every key of the first being found in other means both hold the
            // same key set, so no reverse pass is needed.
            if (dictionary.Count != other.Count) {
                return false;
            }

            foreach (var pair in dictionary) {
                // Keys are looked up with other's own key comparer.
                if (!other.TryGetValue(pair.Key, out var value)) {
                    return false;
                }

                if (!valueComparer.Equals(pair.Value, value)) {
                    return false;
                }
            }

            return true;
        }
    }
}
