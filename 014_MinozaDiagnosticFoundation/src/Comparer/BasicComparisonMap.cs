/*
 * Keeps a named table that maps string keys to sets of comparison handlers, each taking two
 * objects and returning a bool with a string. Every dictionary member forwards to one private
 * Dictionary, so lookups, adds and enumeration follow its rules. The map can wrap a dictionary
 * supplied by the caller, and then both share the same entries.
 */
using System; 
using System.Collections;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Comparer {

    public class BasicComparisonMap : IComparisonMap<ISet<Func<object, object, Tuple<bool, string>>>>, IDictionary<string, ISet<Func<object, object, Tuple<bool, string>>>> {
        private string _name;

        /// <summary>
        /// Holds all entries and is never null after construction, since the constructor makes an
        /// empty one when none is given.
        /// </summary>
        private Dictionary<string, ISet<Func<object, object, Tuple<bool, string>>>> _internalDictionary;

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; assigning adds the key or replaces
        /// its set.
        /// </summary>
        public ISet<Func<object, object, Tuple<bool, string>>> this[string key] {
            get {
                return _internalDictionary[key];
            }

            set {
                _internalDictionary[key] = value;
            }
        }

        public int Count {
            get {
                return _internalDictionary.Count;
            }
        }

        public bool IsReadOnly {
            get {
                return false;
            }
        }
        public ICollection<string> Keys {
            get {
                return _internalDictionary.Keys;
            }
        }

        public string Name {
            get {
                return _name;
            }

            set {
                _name = value;
            }
        }

        public ICollection<ISet<Func<object, object, Tuple<bool, string>>>> Values {
            get {
                return _internalDictionary.Values;
            }
        }

        /// <summary>
        /// A passed dictionary is kept by reference, not copied, so changes made through either
        /// side show in both. Omitting it starts the map empty.
        /// </summary>
        public BasicComparisonMap(Dictionary<string, ISet<Func<object, object, Tuple<bool, string>>>> internalDictionnary = null, string name = "BasicComparisonMap") {
            if (internalDictionnary == null) {
                _internalDictionary = new Dictionary<string, ISet<Func<object, object, Tuple<bool, string>>>>();
            } else {
                _internalDictionary = internalDictionnary;
            }

            _name = name;
        }

        public void Add(KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>> item) {
            _internalDictionary.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Throws ArgumentException if the key is already present; use the indexer to replace a
        /// set.
        /// </summary>
        public void Add(string key, ISet<Func<object, object, Tuple<bool, string>>> comparisonHandlers) {
            _internalDictionary.Add(key, comparisonHandlers);
        }

        public void Clear() {
            _internalDictionary.Clear();
        }

        public bool Contains(KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>> item) {
            return _internalDictionary.ContainsKey(item.Key) && _internalDictionary.ContainsValue(item.Value);
        }

        public bool ContainsKey(string key) {
            return _internalDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Goes through the ICollection interface because Dictionary exposes this pair-array CopyTo
        /// only that way.
        /// </summary>
        public void CopyTo(KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>>[] array, int arrayIndex) {
            ((ICollection<KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>>>)_internalDictionary).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>>> GetEnumerator() {
            // Boxes the dictionary's struct enumerator, so entries come back in the dictionary's
            // own order.
            return (IEnumerator<KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>>>)_internalDictionary.GetEnumerator();
        }

        public bool Remove(KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>> item) {
            return _internalDictionary.Remove(item.Key);
        }

        public bool Remove(string key) {
            return _internalDictionary.Remove(key);
        }

        /// <summary>
        /// Returns false and sets value to null when the key is absent, without throwing.
        /// </summary>
        public bool TryGetValue(string key, out ISet<Func<object, object, Tuple<bool, string>>> value) {
            return _internalDictionary.TryGetValue(key, out value);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return (IEnumerator)_internalDictionary.GetEnumerator();
        }
    }
}
