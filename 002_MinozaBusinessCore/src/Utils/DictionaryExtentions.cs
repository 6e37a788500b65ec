/*
 * Adds lookup and copy helpers for dictionaries: insertion on first lookup, lookup with a default
 * fallback, and replacing all contents from another dictionary.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Utils
{
    public static class DictionaryExtentions
    {
        public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, Func<TValue> factory)
        {
            TValue value;
            // The factory runs only when the key is missing. If the factory throws, nothing is
            // added.
            if (!dict.TryGetValue(key, out value))
            {
                dict.Add(key, value = factory());
            }
            return value;
        }

        public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, Func<TKey, TValue> factory)
        {
            TValue value;
            if (!dict.TryGetValue(key, out value))
            {
                dict.Add(key, value = factory(key));
            }
            return value;
        }

        public static TValue GetOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key)
        {
            TValue value;
            // A missing key yields default(TValue), for example 0 for int or null for a reference
            // type, and a caller cannot tell that apart from a stored default.
            return dict.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static void AssignFrom<TKey, TValue>(this Dictionary<TKey, TValue> dict, IReadOnlyDictionary<TKey, TValue> source)
        {
            // Without this check, Clear would also empty the source when both are the same
            // instance, leaving an empty dictionary.
            if (ReferenceEquals(dict, source))
            {
                return;
            }

            dict.Clear();
            foreach (var kvp in source)
            {
                dict.Add(kvp.Key, kvp.Value);
            }
        }
    }
}
