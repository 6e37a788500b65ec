/*
 * Declares a read-only dictionary that raises collection-change notifications and can be searched
 * by value.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BaseUtil.Net.Collections
{
	public interface IObservableReadOnlyDictionary<TKey, TValue>: IReadOnlyDictionary<TKey, TValue>, INotifyCollectionChanged
	{
		bool ContainsValue(TValue value);
	}
}
