/*
 * Hands out consecutive slices of one shared T[] as MemoryZone views, in bump style:
 * NextIndexAvailable moves _nextIndex forward by each requested capacity and never moves it back.
 * DeAllocate only removes a zone from the tracking list, so that space is not handed out again
 * until Resize. Resize is the only reset and replaces the array, the zone list and the index
 * together. Zones created before a Resize keep pointing at the old array.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Unsafe = System.Runtime.CompilerServices.Unsafe;

namespace BaseUtil.Net.MemoryZone
{
    public class MemoryAllocator<T> where T : struct
    {
        T[] _memory;
        List<MemoryZone<T>> _zones;

      
        public static int SizeOfItem = Marshal.SizeOf(default(T));

        

        public int Capacity
        {
            get { return _memory.Length; }
        }

        int _nextIndex;
        public bool IsFull
        {
            get { return _nextIndex >= Capacity; }
        }

        public int SizeLeft
        {
            get { return _memory.Length - _nextIndex; }
        }

        

        public MemoryAllocator(int capacity)
        {
            Resize(capacity);
        }

        /// <summary>
        /// Allocates a zone of one item, counted as used.
        /// </summary>
        public MemoryZone<T> Allocate() => Allocate(1, 1);

        /// <summary>
        /// Reserves capacity slots from the array and marks count of them as used. Example with a
        /// 10-item allocator: Allocate(4, 2) gives First 0, Count 2, Capacity 4 and moves
        /// _nextIndex to 4. Allocate(3) then gives First 4 with Count 0. A following Allocate(5)
        /// throws because 7 + 5 &gt; 10.
        /// </summary>
        public MemoryZone<T> Allocate(int capacity, int count = 0)
        {
            if (count > capacity)
                throw new ArgumentOutOfRangeException("Count can not be greater than capacity");

            var range = IndexRange.Empty;
            range.First = NextIndexAvailable(capacity);
            range.Count = count;
            range.Capacity = capacity;

            var newMemoryZone = new MemoryZone<T>(_memory, range);
            _zones.Add(newMemoryZone);
            return newMemoryZone;
        }

        public ReadOnlyCollection<T> ReadOnlyMemory()
        {
            return Array.AsReadOnly(_memory);
        }

        public T[] Memory
        {
            get { return _memory; }
        }

        public void DeAllocate(MemoryZone<T> mem)
        {
            for (int i = 0; i < _zones.Count; i++)
            {
                if (_zones[i] == mem)
                {
                    _zones.RemoveAt(i);
                    return;
                }
            }
            throw new ArgumentException("Memoryzone not found in this allocator");
        }

        /// <summary>
        /// A negative capacity throws. Zero is accepted and leaves IsFull true. Previously
        /// allocated zones are forgotten here but still reference the previous array.
        /// </summary>
        public void Resize(int capacity)
        {
            if (capacity < 0)
                throw new ArgumentOutOfRangeException("Capacity must be a positive number");

            _zones = new List<MemoryZone<T>>();
            _memory = new T[capacity];
            _nextIndex = 0;
        }

        /// <summary>
        /// The bounds test runs before _nextIndex moves, so a failed request leaves the allocator
        /// unchanged.
        /// </summary>
        private int NextIndexAvailable(int quantity)
        {
            if (_nextIndex + quantity > Capacity)
                throw new ArgumentOutOfRangeException("Not enough space to allocate this MemoryZone");

            var previousIndex = _nextIndex;
            _nextIndex += quantity;
            return previousIndex;
        }
    }
}
