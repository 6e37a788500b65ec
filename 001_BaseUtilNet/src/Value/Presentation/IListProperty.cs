/*
 * An obsolete presenter property that exposes a mutable list of items and raises collection-change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BaseUtil.Net.Value.Presentation
{
	[Obsolete]
	public interface IListProperty<T>: IPresenterProperty, IReadOnlyPresenterProperty, INotifyCollectionChanged
	{
		IList<T> Items { get; }
	}
}
