/*
 * Declares a dictionary that raises collection-change notifications and adds bulk replacement,
 * bulk addition and a search by value.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BaseUtil.Net.Collections
{
	public interface IObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged
	{
		void Swap(IEnumerable<KeyValuePair<TKey, TValue>> items);
		void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items);
		bool ContainsValue(TValue value);
	}
}
