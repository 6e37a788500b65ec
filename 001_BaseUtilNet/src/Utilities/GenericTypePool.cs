/*
 * Hands out cached objects by type: Get returns the first stored item that casts to T and calls
 * the allocator only when none does, keeping the new object for later calls.
 */
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Utilities
{
    public class GenericTypePool
    {
        private readonly List<object> _items;

        public GenericTypePool()
        {
            _items = new List<object>();
        }

        internal void Clear()
        {
            _items.Clear();
        }

        public T Get<T>(Func<T> allocator) where T : class
        {
            foreach (var item in _items)
            {
                // A stored subtype of T also matches, so Get<object> returns whichever item was
                // added first.
                var requestedItem = item as T;
                if (requestedItem != null)
                    return requestedItem;
            }

            var newInstance = allocator();
            _items.Add(newInstance);
            return newInstance;
        }
    }
}
