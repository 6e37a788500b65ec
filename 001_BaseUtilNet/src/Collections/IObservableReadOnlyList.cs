using System.Collections.Generic;
using System.Collections.Specialized;

namespace BaseUtil.Net.Collections
{
	/// <summary>
	/// Read-only list view that raises collection change events.
	/// </summary>
	public interface IObservableReadOnlyList<out T> : IReadOnlyList<T>, INotifyCollectionChanged
	{
	}
}
