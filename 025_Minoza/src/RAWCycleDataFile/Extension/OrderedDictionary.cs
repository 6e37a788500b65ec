using System.Collections.Generic;

namespace Minoza.RAWCycleDataFile.Extension;

/// <summary>
/// A dictionary whose keys enumerate in the order they were added.
/// </summary>
internal class OrderedDictionary<TKey, TValue>
{
    private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();
    private readonly List<TKey> _keys = new List<TKey>();

    /// <summary>
    /// A live view: keys added later show through.
    /// </summary>
    public ICollection<TKey> Keys => _keys.AsReadOnly();

    public int Count => _keys.Count;

    public TValue this[TKey key] => _values[key];

    public void Add(TKey key, TValue value)
    {
        _values.Add(key, value);
        _keys.Add(key);
    }

    public bool ContainsKey(TKey key) => _values.ContainsKey(key);

    public bool TryGetValue(TKey key, out TValue value) => _values.TryGetValue(key, out value);

    public void Clear()
    {
        _values.Clear();
        _keys.Clear();
    }
}
