/*
 * An obsolete presenter property exposing a read-only list of items with collection-change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BaseUtil.Net.Value.Presentation
{
	[Obsolete]
	public interface IReadOnlyListProperty<T>: IPresenterProperty, IReadOnlyPresenterProperty, INotifyCollectionChanged
	{
		IReadOnlyList<T> Items { get; }
	}
}
