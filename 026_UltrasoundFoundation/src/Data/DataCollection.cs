using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace UltrasoundFoundation.Data
{
    /// <summary>
    /// Encapsulates a strongly typed collection of data. Note the DataCollection is immutable, you can only change it's items.
    /// TKey : key of the internal collection
    /// TData : value of the internal collection
    /// </summary>
    [Serializable]
    [Obsolete("Move this elsewhere if you need it.")]
    public class DataCollection<TKey, TData> : DelegatedUltrasoundData, IReadOnlyDataCollection<TKey, TData>
    {
        #region Variables
        /// <summary>
        /// Keys are unique; adding a duplicate key throws.
        /// </summary>
        private readonly Dictionary<TKey, TData> _dictionary;

        // Cache to have a performance friendly per index access
        private Dictionary<TKey, int> _indexesCache;
        #endregion

        #region Properties
        protected IReadOnlyDictionary<TKey, TData> Items
        {
            get { return _dictionary; }
        }

        /// <summary>
        /// Group of event ordered by gate and event index
        /// </summary>
        public IEnumerable<TKey> Keys
        {
            get
            {
                return _dictionary.Keys;
            }
        }

        /// <summary>
        /// Group of event ordered by gate and event index
        /// </summary>
        public IEnumerable<TData> Values
        {
            get
            {
                return _dictionary.Values;
            }
        }

        /// <summary>
        /// Group of event ordered by gate and event index
        /// </summary>
        public TData this[TKey key]
        {
            get
            {
                // A missing key throws KeyNotFoundException.
                return _dictionary[key];
            }
        }

        /// <summary>
        /// Count of events in Gate
        /// </summary>
        public int Count
        {
            get
            {
                return _dictionary.Count;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// DataCollection constructor
        /// </summary>
        /// <param name="delegatedUltrasoundData"></param>
        public DataCollection(IUltrasoundData delegatedUltrasoundData)
            : base(delegatedUltrasoundData)
        {
            _dictionary = new Dictionary<TKey, TData>();
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Returns true if the dictionary contains the given key.
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Returns an data of type TData at a given index in the collections of all events.
        /// </summary>
        public TData ElementAt(int index)
        {
            // Enumerable.ElementAt walks the dictionary, so its cost grows with the index.
            // Positions follow the same enumeration order that the index cache records.
            return _dictionary.ElementAt(index).Value;
        }

        /// <summary>
        /// Returns the index of a given key. 
        /// </summary>
        public int IndexOfKey(TKey key)
        {
            if (_indexesCache == null)
            {
                // Built lazily on first lookup. Add and Clear drop it, so it is rebuilt after any
                // change.
                UpdateIndexesCache();
            }

            if (!_indexesCache.ContainsKey(key))
            {
                // An unknown key throws rather than returning -1.
                throw new ArgumentException("Invalid key");
            }

            return _indexesCache[key];
        }

        /// <summary>
        /// Adds an item in the collections of indications. Note: key must be unique, multiple keys are not permited.
        /// </summary>
        public void Add(TKey key, TData data)
        {
            // For a value-type TData this check never fires.
            if (data == null)
            {
                throw new ArgumentNullException();
            }

            // A duplicate key throws here, before the cache is dropped, so the cache stays
            // consistent.
            _dictionary.Add(key, data);

            // Invalidate indexes cache
            _indexesCache = null;
        }

        /// <summary>
        /// Adds an item in the collections of indications. Note: key must be unique, multiple keys are not permited.
        /// </summary>
        public void AddRange(IReadOnlyDataCollection<TKey, TData> items)
        {
            // Keys are added one at a time. A duplicate partway through throws and leaves the
            // earlier keys added.
            foreach (var key in items.Keys)
            {
                Add(key, items[key]);
            }
        }

        /// <summary>
        /// Clear the internal collection of events.
        /// </summary>
        public virtual void Clear()
        {
            _dictionary.Clear();

            // Invalidate indexes cache
            _indexesCache = null;
        }
        #endregion

        /// <summary>
        /// Updates the indexes cache so that we can get the data faster if necessary
        /// </summary>
        private void UpdateIndexesCache()
        {
            // Each key gets its position in enumeration order, matching the index that ElementAt
            // uses.
            _indexesCache = new Dictionary<TKey, int>();
            int i = 0;
            foreach (var item in _dictionary)
            {
                _indexesCache.Add(item.Key, i++);
            }
        }
    }
}
