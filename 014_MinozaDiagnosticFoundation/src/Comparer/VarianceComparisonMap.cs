/*
 * Map from parameter name to a set of (three-argument rule, tolerance) pairs, exposed as an
 * IComparisonMap. Nearly every member forwards to a private Dictionary, often through an
 * IDictionary cast. A Name label is stored next to the data but is not used by any lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Comparer
{
    public class VarianceComparisonMap : IComparisonMap<ISet<Tuple<Func<object, object,object, Tuple<bool, string>>, object>>>
    {
        private string _name;
        /// <summary>
        /// Backing store for every read and write below.
        /// </summary>
        private Dictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>> _internalDictionary;

        public IEnumerator<KeyValuePair<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>> GetEnumerator()
        {
            return _internalDictionary.GetEnumerator();
        }

        /// <summary>
        /// Getting a missing key throws KeyNotFoundException; setting a key adds it or replaces its
        /// whole rule set.
        /// </summary>
        public ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>> this[string key]
        {
            get => ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary)[key];
            set => ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary)[key] = value;
        }

        public ICollection<string> Keys => ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).Keys;

        public ICollection<ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>> Values => ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).Values;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _internalDictionary.GetEnumerator();
        }

        /// <summary>
        /// A supplied dictionary is kept by reference, so later changes through this map also
        /// appear in the caller's dictionary, and the reverse holds too.
        /// </summary>
        public VarianceComparisonMap(Dictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>> internalDictionnary = null,
                                    string name = "VarianceComparisonMap")
        {
            if (internalDictionnary == null)
            {
                _internalDictionary = new Dictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>();
            }
            else
            {
                _internalDictionary = internalDictionnary;

            }

            _name = name;

        }

        /// <summary>
        /// Throws ArgumentException if the key already exists; it does not merge sets.
        /// </summary>
        public void Add(KeyValuePair<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>> item)
        {
            ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).Add(item.Key, item.Value);
        }

        public void Clear()
        {
            ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).Clear();
        }

        /// <summary>
        /// Checks the key and the set separately: ContainsValue searches every entry, so true can
        /// come back when the set is stored under a different key.
        /// </summary>
        public bool Contains(KeyValuePair<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>> item)
        {
            return ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).ContainsKey(item.Key)
                        && _internalDictionary.ContainsValue(item.Value);
        }

        public void CopyTo(KeyValuePair<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>>)_internalDictionary).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes by key only and ignores item.Value.
        /// </summary>
        public bool Remove(KeyValuePair<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>> item)
        {
            return ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).Remove(item.Key);
        }

        /// <summary>
        /// Counts parameters, not the rules inside their sets.
        /// </summary>
        public int Count => _internalDictionary.Count;

        public bool IsReadOnly => false;

        public string Name {

            get
            {
                return _name;
            }

            set { _name = value; }
        }

        public bool ContainsKey(string key)
        {
            return ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).ContainsKey(key);
        }

        /// <summary>
        /// Same duplicate-key rule as the pair overload of Add.
        /// </summary>
        public void Add(string key, ISet<Tuple<Func<object,object,object, Tuple<bool, string>>, object>> comparisonHandlers)
        {
            ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).Add(key, comparisonHandlers);
        }

        /// <summary>
        /// Returns false when the key is absent instead of throwing.
        /// </summary>
        public bool Remove(string key)
        {
            return _internalDictionary.Remove(key);
        }

        /// <summary>
        /// value is null when the key is missing.
        /// </summary>
        public bool TryGetValue(string key, out ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>> value)
        {
            return ((IDictionary<string, ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>>)_internalDictionary).TryGetValue(key, out value);
        }

    }
}
