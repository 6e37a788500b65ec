/*
 * Bounded FIFO queue guarded by a single lock, so several threads can enqueue and dequeue. A full
 * queue refuses new items instead of blocking or dropping old ones. An empty queue answers with
 * null instead of throwing.
 */
using System.Collections.Generic;

namespace Minoza.DataLayerToolbox.Tools
{
    public class SafeQueue<T> where T : class
    {
        private readonly object _lock;
        private readonly int _maxSize;
        private Queue<T> _queue;

        public SafeQueue(int maxSize)
        {
            _maxSize = maxSize;
            _queue = new Queue<T>();
            _lock = new object();
        }

        public int Count
        {
            get
            {
                lock (_lock)
                {
                    return _queue.Count;
                }
            }
        }

        public int Capacity => _maxSize;

        public bool Enqueue(T item)
        {
            lock (_lock)
            {
                // With maxSize zero or less, every Enqueue is refused, so callers must handle
                // false.
                if (_queue.Count >= _maxSize)
                {
                    return false;
                }

                _queue.Enqueue(item);
                return true;
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _queue.Clear();
            }
        }

        public T TryDequeue()
        {
            lock (_lock)
            {
                // An enqueued null comes back looking the same as an empty queue.
                return _queue.Count > 0 ? _queue.Dequeue() : null;
            }
        }
    }
}
