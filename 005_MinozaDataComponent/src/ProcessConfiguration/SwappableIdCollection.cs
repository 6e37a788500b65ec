using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// This class is used to describe the id configuration of a process. The ids are Ultrasonic Contexts.
    ///  SwappableIdCollection constructor allows three types intialization: HashSet of ids, IEnumerable of ids or a single id.
    /// </summary>
    public class SwappableIdCollection : ISwappableIdCollection
    {
        #region Fields
        public event EventHandler<SwappableIdEventArgs> FilterChanged;

        private readonly HashSet<uint> _ids;
        private readonly object _lock;
        /// <summary>
        /// Count is fixed when the collection is built. Swap always removes one id and adds one, so
        /// the size never changes afterwards.
        /// </summary>
        private readonly int _invariantCount;
        #endregion
    
        #region Constructor
        public SwappableIdCollection(HashSet<uint> ids)
        {
            _lock = new ReaderWriterLockSlim();
            // Copies the input, so later changes to the caller's set do not reach this collection.
            _ids = new HashSet<uint>(ids);
            _invariantCount = _ids.Count;
        }

        public SwappableIdCollection(IEnumerable<uint> ids)
        {
            _lock = new ReaderWriterLockSlim();
            _ids = new HashSet<uint>(ids);
            _invariantCount = _ids.Count;
        }

        public SwappableIdCollection(uint id)
        {
            _lock = new ReaderWriterLockSlim();
            _ids = new HashSet<uint>();
            _ids.Add(id);
            _invariantCount = _ids.Count;
        }
        #endregion
        #region Public API

        /// <summary>
        /// Returns a read-only snapshot of the current SwappableIdCollection
        /// </summary>
        /// <returns>A collection of id's that will not be updated as the mutable collection is changed</returns>
        public IReadOnlyIdCollection ReadOnlySnapshot()
        {
            // The snapshot copies the ids while the lock is held. Later swaps do not change it.
            lock (_lock)
            {
                return new ReadOnlyIdCollection(_ids);
            }
        }

        /// <summary>
        /// total number of ids
        /// </summary>
        public int Count
        {
            get { return _invariantCount; }
        }

        /// <summary>
        /// Checks whether a certain id is present in the collection.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>True if the id is present, false otherwise.</returns>
        public bool Contains(UInt32 id)
        {
            lock (_lock)
            {
                return _ids.Contains(id);
            }
        }

        /// <summary>
        /// Return the first available id.
        /// </summary>
        public UInt32 First
        {
            get
            {
                lock (_lock)
                {
                    // HashSet enumeration order is not sorted, so this is not necessarily the
                    // smallest id. It throws InvalidOperationException when the set is empty.
                    return _ids.First();
                }
            }
        }

        /// <summary>
        /// Swaps one value in the collection for another.
        /// </summary>
        /// <param name="sourceValue">the value to be swapped.</param>
        /// <param name="newValue">the new value for the swap.</param>
        public void Swap(UInt32 sourceValue, UInt32 newValue)
        {
            //if the source and new values are the same, there's no swap to be done.
            if (sourceValue.Equals(newValue))
            {
                return;
            }

            // The new value is checked before the source is removed. A failed swap therefore
            // leaves the set unchanged.
            lock (_lock)
            {
                //if the collection already contains the new value, there can't be a swap.
                if (_ids.Contains(newValue))
                {
                    throw new ArgumentException("Source item already contains new value.");
                }

                // if the value doesn't exists, it can't be swapped.
                if (!_ids.Remove(sourceValue))
                {
                    throw new ArgumentException("Source item does not exist and cannot be swapped.");
                }

                _ids.Add(newValue);
            }

            // The event fires only after a successful swap and after the lock is released. It
            // carries both the old and the new id.
            SwappableIdEventArgs eventArg = new SwappableIdEventArgs(sourceValue, newValue);
            NotifyChangedContent(eventArg);
        }

        /// <summary>
        /// Perform a deep clone of the instance
        /// </summary>
        /// <returns>returns itself as this implementation is Thread-Safe</returns>
        public ISwappableIdCollection Clone()
        {
            // Returns the same instance. All clones see each other's swaps and share FilterChanged
            // subscribers.
            return this;
        }
      
        /// <summary>
        /// Provides a string description of the instance
        /// </summary>
        /// <returns> A string description of the instance.</returns>
        public override string ToString()
        {
            lock (_lock)
            {
                return GetDescription().ToString();
            }
        }

        /// <summary>
        /// Describe this instance as an ISerializableDescription.
        /// It supports serialization from the API GetProcessConfiguration.
        /// </summary>
        /// <returns>The description of this SwappableIdCollection.</returns>
        public ISerializableDescription GetDescription()
        {
            string description = "SwappableIdCollection";
            string[] idStrings;
            lock (_lock)
            {
                idStrings = _ids.Select(_id => _id.ToString()).ToArray();
            }
            var primitives = new Dictionary<string, IReadOnlyCollection<String>>(){
                { "_ids", idStrings }
            };

            return new SerializableDescription(description, primitives);
        }
        #endregion
        #region Private Methods
        private void NotifyChangedContent(SwappableIdEventArgs argument)
        {
            // The null-conditional call means a swap with no subscribers raises nothing.
            FilterChanged?.Invoke(this, argument);
        }
        #endregion
    }
}
