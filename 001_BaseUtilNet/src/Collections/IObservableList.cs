/*
 * Declares a list that raises collection-change notifications, with bulk replacement and bulk
 * addition.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BaseUtil.Net.Collections
{
	public interface IObservableList<T> : IList<T>, INotifyCollectionChanged
	{
		void Swap(IEnumerable<T> items);
		void AddRange(IEnumerable<T> items);
	}
}
