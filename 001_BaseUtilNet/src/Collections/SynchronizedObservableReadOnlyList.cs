/*
 * Keeps a local list of T1 in step with an observable source of T2, turning each source item into
 * a T1 through the converter's ConvertBack. The whole list is rebuilt on construction, on
 * SetObservableList and on a source Reset, while Add, Remove, Replace and Move events are replayed
 * index by index. Changes are written through the base-class InsertItem, RemoveItem, SetItem and
 * ClearItems. This class's own overrides of those members throw NotSupportedException, so the
 * public mutating list members fail for callers. The source subscription is dropped on
 * SetObservableList and on Dispose.
 */
using System.Collections.Specialized;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Collections
{
	using System;

	public class SynchronizedObservableReadOnlyList<T1, T2> : LocalObservableList<T1>
	{
		private readonly IConverter<T1, T2> _converter;
		private IObservableReadOnlyList<T2> _observableList;

		public SynchronizedObservableReadOnlyList(IObservableReadOnlyList<T2> observableList, IConverter<T1, T2> converter, INotificationLock notificationLock = null) 
			: base(notificationLock)
		{
			if (converter == null) throw new ArgumentNullException(nameof(converter));
			if (observableList == null) throw new ArgumentNullException(nameof(observableList));

			_converter = converter;
			_observableList = observableList;

			// Filling before subscribing means the first source event lands on a list that already
			// matches the source.
			InternalUpdateList();
			RegisterToSourceListEvents();
		}

		/// <summary>
		/// Sets the observable list.
		/// </summary>
		/// <param name="observableList">The observable list.</param>
		public void SetObservableList(IObservableReadOnlyList<T2> observableList)
		{
			UnregisterFromSourceListEvents();

			// A null list is accepted here: the local list is cleared and no subscription is made.
			_observableList = observableList;

			InternalUpdateList();
			RegisterToSourceListEvents();
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribing stops the source from calling into this list after disposal.
				UnregisterFromSourceListEvents();
			}

			base.Dispose(disposing);
		}

		private void UnregisterFromSourceListEvents()
		{
			if (_observableList != null) _observableList.CollectionChanged -= SynchronizedCollectionChanged;
		}

		private void RegisterToSourceListEvents()
		{
			if (_observableList != null) _observableList.CollectionChanged += SynchronizedCollectionChanged;
		}

		private void SynchronizedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					if (e.NewItems.Count > 1)
					{
						InsertInternal(e);
					}
					else
					{
						// Single new item
						base.InsertItem(e.NewStartingIndex, _converter.ConvertBack((T2)e.NewItems[0]));
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					// Each removed element leaves the same starting index.
					for (int i = 0; i < e.OldItems.Count; i++)
					{
						base.RemoveItem(e.OldStartingIndex);
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					for (int i = 0; i < e.NewItems.Count; i++)
					{
						// Each new item overwrites the slot at NewStartingIndex plus its offset,
						// so a Replace of two items at 4 sets slots 4 and 5.
						base.SetItem(e.NewStartingIndex + i, _converter.ConvertBack((T2)e.NewItems[i]));
					}
					break;
				case NotifyCollectionChangedAction.Move:
					// The converted items already held here move with their source items.
					var movedItems = new System.Collections.Generic.List<T1>();
					for (int i = 0; i < e.OldItems.Count; i++)
					{
						movedItems.Add(GetItem(e.OldStartingIndex));
						base.RemoveItem(e.OldStartingIndex);
					}
					for (int i = 0; i < movedItems.Count; i++)
					{
						// Example: one item moved from index 1 to 3 is removed at 1 and reinserted
						// at 3.
						base.InsertItem(e.NewStartingIndex + i, movedItems[i]);
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					InternalUpdateList();
					break;
			}
		}

		/// <summary>
		/// Example: items x, y with NewStartingIndex 2 land at 2 and 3, keeping the source order.
		/// </summary>
		private void InsertInternal(NotifyCollectionChangedEventArgs e)
		{
			int index = e.NewStartingIndex;

			foreach (var item in e.NewItems)
			{
				base.InsertItem(index, _converter.ConvertBack((T2)item));
				index++;
			}
		}

		private void InternalUpdateList()
		{
			// An empty or missing source only clears, with no locked scope and no explicit Reset.
			if (_observableList == null || _observableList.Count == 0)
			{
				base.ClearItems();
			}
			else
			{
				using (CollectionChangedLocakble.GetLockedScopeNoAccumulation())
				{
					base.ClearItems();

					foreach (var item in _observableList)
					{
						var inputIndex = _converter.ConvertBack(item);
						// Appending at Count keeps the source order.
						base.InsertItem(Count, inputIndex);
					}
				}

				RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		/// <summary>
		/// This override and the three below reject mutations coming through the public list
		/// members; the synchronisation code calls the base versions directly.
		/// </summary>
		protected override void SetItem(int index, T1 item)
		{
			throw new NotSupportedException();
		}

		protected override void InsertItem(int index, T1 item)
		{
			throw new NotSupportedException();
		}

		protected override void RemoveItem(int index)
		{
			throw new NotSupportedException();
		}

		protected override void ClearItems()
		{
			throw new NotSupportedException();
		}
	}
}
