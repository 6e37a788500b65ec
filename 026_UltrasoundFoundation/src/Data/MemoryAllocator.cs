/*
 * Hands out consecutive zones of one fixed array of T. Allocate reserves capacity slots starting
 * at the next free index and returns a MemoryZone over that same array, so all zones share the
 * backing memory that the two accessor methods expose. For example, with capacity 10, Allocate(4)
 * starts at 0 and Allocate(6) starts at 4, after which IsFull becomes true and a further
 * Allocate(1) throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.MemoryAllocator")]
    public class MemoryAllocator<T> where T : struct
    {
        /// <summary>
        /// The marshalled size of one item, computed once per closed generic type.
        /// </summary>
        public static int SizeOfItem = Marshal.SizeOf(default(T));

        public int Capacity { get { return _memory.Length; } }
        public bool IsFull { get { return _nextIndex >= Capacity; } }

        private T[] _memory;
        private List<MemoryZone<T>> _zones;
        private int _nextIndex;

        public MemoryAllocator(int capacity)
        {
            if (capacity < 0)
            {
                throw new ArgumentOutOfRangeException("Capacity must be a positive number");
            }

            _zones = new List<MemoryZone<T>>();
            _memory = new T[capacity];
            _nextIndex = 0;
        }

        public MemoryZone<T> Allocate(int capacity, int count = 0)
        {
            if (count > capacity)
            {
                throw new ArgumentOutOfRangeException("Count can not be greater than capacity");
            }

            var indexRange = IndexRange.Empty;
            // First is set before Count and Capacity because both of those are computed from it.
            indexRange.First = NextIndexAvailable(capacity); ;
            indexRange.Count = count;
            indexRange.Capacity = capacity;
            var zone = new MemoryZone<T>(_memory, indexRange);
            _zones.Add(zone);
            return zone; 
        }

        private int NextIndexAvailable(int quantity)
        {
            if (_nextIndex + quantity > Capacity)
            {
                throw new ArgumentOutOfRangeException("Not enough space to allocate this MemoryZone");
            }
            var index = _nextIndex;
            _nextIndex += quantity;
            return index;
        }

        public ReadOnlyCollection<T> ReadOnlyMemory()
        {
            // A read-only wrapper over the live array, so it reflects later writes made through
            // the zones.
            return Array.AsReadOnly<T>(_memory);
        }

        public T[] ReadWriteMemory()
        {
            return _memory;
        }
    }
}
