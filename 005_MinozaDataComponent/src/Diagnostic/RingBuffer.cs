using System;
using System.Collections;
using System.Collections.Generic;

namespace Minoza.DataComponent.Diagnostic
{
    /// <summary>
    /// Shared index logic for fixed-capacity circular buffers. _start is the oldest slot and _end
    /// the next write slot, so _start equals _end both when empty and when full, and _size tells
    /// them apart. Every change increments _version so enumerators can detect it.
    /// </summary>
    public abstract class RingBuffer
    {
        public enum BufferMode
        {
            StopAddingWhenFull,
            OverwriteOldestWhenFull
        }

        protected int _start;
        protected int _end;
        protected int _size;
        protected BufferMode _mode;
        protected long _version;

        public BufferMode Mode => _mode;
        public abstract int Capacity { get; }
        public bool IsFull => _size >= Capacity;
        public bool IsEmpty => _size == 0;
        public int Count => _size;

        public void Clear()
        {
            _start = _end = _size = 0;
            ++_version;
        }

        /// <summary>
        /// Removes an element from the beginning of the RingBuffer.
        /// </summary>
        public void PopFront()
        {
            ThrowIfEmpty("Cannot take elements from an empty buffer.");
            // Moves the oldest slot forward. The old slot's content is not cleared.
            Increment(ref _start);
            --_size;
            ++_version;
        }

        /// <summary>
        /// Removes an element from the end of the RingBuffer.
        /// </summary>
        public void PopBack()
        {
            ThrowIfEmpty("Cannot take elements from an empty buffer.");
            // Steps _end back one slot, wrapping from 0 to Capacity minus 1.
            Decrement(ref _end);
            --_size;
            ++_version;
        }

        protected void ThrowIfEmpty(string message)
        {
            if(IsEmpty)
                throw new InvalidOperationException(message);
        }

        protected void Increment(ref int index)
        {
            if(++index == Capacity)
                index = 0;
        }

        protected void Decrement(ref int index)
        {
            if(index == 0)
                index = Capacity;
            --index;
        }

        /// <summary>
        /// Maps a logical position to a physical slot. With Capacity 8 and _start 6, logical index
        /// 3 maps to 6 + (3 - 8) = 1.
        /// </summary>
        protected int InternalIndex(int index)
        {
            return _start + (index < (Capacity - _start) ? index : index - Capacity);
        }
    }

    /// <summary>
    /// Pool of pre-created objects. GetNext hands out an existing instance instead of allocating,
    /// so callers must overwrite every field they rely on.
    /// </summary>
    public class RingBuffer<T> : RingBuffer, IRingBuffer<T>, IEnumerable<T> where T : class, new()
    {
        readonly T[] _buffer;

        public override int Capacity => _buffer.Length;

        public RingBuffer(int capacity, BufferMode mode)
        {
            if(capacity < 1)
                throw new ArgumentException("Must be greater than zero", nameof(capacity));

            _buffer = new T[capacity];

            // Instantiate each item so that the pool is always initialized.
            for(int i = 0; i < capacity; ++i)
                _buffer[i] = new T();

            _mode = mode;
            _start = 0;
            _end = 0;
            _version = 0;
        }

        /// <summary>
        /// Obtains the next available item meant for re-use in the ring buffer pool
        /// depending on the BufferMode.
        /// </summary>
        /// <returns>Null if BufferMode is set to StopAddingWhenFull and buffer is full</returns>
        public T GetNext()
        {
            // If we overwrite the oldest item, we need to move the start index alongside the end index.
            bool moveStart = IsFull;

            // In StopAddingWhenFull mode a full buffer returns null. In overwrite mode the oldest
            // item is reused.
            if(moveStart && _mode == BufferMode.StopAddingWhenFull)
                return null;

            int index = _end;
            Increment(ref _end);

            // When the buffer is full, _start follows _end so the oldest item drops out and the
            // count stays at Capacity.
            if(moveStart)
                _start = _end;
            else
                ++_size;

            // Disable mutation of the underlying collection while enumerating.
            ++_version;

            return _buffer[index];
        }

        /// <summary>
        /// Obtains the beginning of the RingBuffer.
        /// </summary>
        /// <returns></returns>
        public T Front()
        {
            ThrowIfEmpty("Cannot access an empty buffer.");

            return _buffer[_start];
        }

        /// <summary>
        /// Obtains the end of the RingBuffer.
        /// </summary>
        /// <returns></returns>
        public T Back()
        {
            ThrowIfEmpty("Cannot access an empty buffer.");

            // _end is the slot after the last item, so the last item is one slot back, wrapping to
            // the end of the array when _end is 0.
            return _buffer[(_end != 0 ? _end : Capacity) - 1];
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The segments are captured when enumeration begins, and any later add, pop or clear
            // makes the next step throw.
            ArraySegment<T>[] segments = { ArrayOne(), ArrayTwo() };

            long version = _version;

            foreach(var segment in segments)
            {
                for(int i = 0; i < segment.Count; ++i)
                {
                    if(version != _version)
                        throw new InvalidOperationException("RingBuffer content has changed");

                    yield return segment.Array[segment.Offset + i];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        ArraySegment<T> ArrayOne()
        {
            // Wrapped or full: the first segment runs from _start to the array's end. Otherwise
            // the items are contiguous from _start to _end.
            if(_end <= _start && !IsEmpty)
                return new ArraySegment<T>(_buffer, _start, _buffer.Length - _start);
            else
                return new ArraySegment<T>(_buffer, _start, _end - _start);
        }

        ArraySegment<T> ArrayTwo()
        {
            // The second segment exists only when the items wrap past the array end, and covers 0
            // to _end.
            if(_end <= _start && !IsEmpty)
                return new ArraySegment<T>(_buffer, 0, _end);
            else
                return new ArraySegment<T>(_buffer, _end, 0);
        }
    }

    /// <summary>
    /// RingBuffer structure by-value.
    /// Not meant to be used as a value on a stack
    /// as everything is returned either by ref or by value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class RingBufferByValue<T> : RingBuffer, IEnumerable<T> where T : struct
    {
        readonly T[] _buffer;

        public override int Capacity => _buffer.Length;

        public RingBufferByValue(int capacity, BufferMode mode)
        {
            if(capacity < 1)
                throw new ArgumentException("Must be greater than zero", nameof(capacity));

            _buffer = new T[capacity];
            _mode = mode;
            _start = 0;
            _end = 0;
            _version = 0;
        }

        /// <summary>
        /// Adds an element to the end of the ring buffer.
        /// </summary>
        /// <param name = "value">The value to pushed into the buffer.</param>
        /// <returns>False if BufferMode is set to StopAddingWhenFull and buffer is full</returns>
        public bool PushBack(ref T value)
        {
            // If we overwrite the oldest item, we need to move the start index alongside the end index.
            bool moveStart = IsFull;

            if(moveStart && _mode == BufferMode.StopAddingWhenFull)
                return false;

            int index = _end;
            Increment(ref _end);

            _buffer[index] = value;

            if(moveStart)
                _start = _end;
            else
                ++_size;

            // Disable mutation of the underlying collection while enumerating.
            ++_version;

            return true;
        }

        /// <summary>
        /// Adds an element to the beginning of the ring buffer.
        /// </summary>
        /// <param name = "value">The element to be pushed.</param>
        /// <returns>False if BufferMode is set to StopAddingWhenFull and buffer is full</returns>
        public bool PushFront(ref T value)
        {
            // Adding at the front of a full buffer drops the newest item at the back, so _end
            // follows _start.
            bool moveEnd = IsFull;

            if(moveEnd && _mode == BufferMode.StopAddingWhenFull)
                return false;

            Decrement(ref _start);

            if(moveEnd)
                _end = _start;
            else
                ++_size;

            // Unlike PushBack, this does not increment _version, so an enumeration in progress
            // will not notice the change.
            _buffer[_start] = value;
            return true;
        }

        /// <summary>
        /// Obtains the beginning of the RingBuffer.
        /// </summary>
        /// <returns></returns>
        public ref T Front()
        {
            ThrowIfEmpty("Cannot access an empty buffer.");

            return ref _buffer[_start];
        }

        /// <summary>
        /// Obtains the end of the RingBuffer.
        /// </summary>
        /// <returns></returns>
        public ref T Back()
        {
            ThrowIfEmpty("Cannot access an empty buffer.");

            return ref _buffer[(_end != 0 ? _end : Capacity) - 1];
        }

        public IEnumerator<T> GetEnumerator()
        {
            ArraySegment<T>[] segments = new[] { ArrayOne(), ArrayTwo() };

            long version = _version;

            foreach(var segment in segments)
            {
                for(int i = 0; i < segment.Count; ++i)
                {
                    if(version != _version)
                        throw new InvalidOperationException("RingBuffer content has changed");

                    yield return segment.Array[segment.Offset + i];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns a reference, so writes change the stored value. Index 0 is the oldest item, and
        /// negative indexes are not rejected here.
        /// </summary>
        public ref T this[int index]
        {
            get
            {
                if(IsEmpty)
                    throw new IndexOutOfRangeException($"Cannot access index {index}. Buffer is empty");

                if(index >= _size)
                    throw new IndexOutOfRangeException($"Cannot access index {index}. Buffer size is {_size}");

                int internalIndex = InternalIndex(index);
                return ref _buffer[internalIndex];
            }
        }

        ArraySegment<T> ArrayOne()
        {
            if(_end <= _start && !IsEmpty)
                return new ArraySegment<T>(_buffer, _start, _buffer.Length - _start);
            else
                return new ArraySegment<T>(_buffer, _start, _end - _start);
        }

        ArraySegment<T> ArrayTwo()
        {
            if(_end <= _start && !IsEmpty)
                return new ArraySegment<T>(_buffer, 0, _end);
            else
                return new ArraySegment<T>(_buffer, _end, 0);
        }
    }
}
