/*
 * Read-only keyed collection with a count, key and value sequences, lookup by key, a key test, and
 * access by position.
 */
using System; // obsolete
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Move this elsewhere if you need it.")]    
    public interface IReadOnlyDataCollection<TKey, TData>
    {
        int Count { get; }

        IEnumerable<TKey> Keys { get; }

        IEnumerable<TData> Values { get; }

        TData this[TKey key] { get; }

        bool ContainsKey(TKey key);

        TData ElementAt(int index);
    }
}
