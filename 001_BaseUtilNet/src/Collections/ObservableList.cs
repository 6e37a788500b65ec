/*
 * Provides an abstract observable list whose storage lives in derived classes: every read and
 * write goes through the abstract GetItem, SetItem, GetCount, InsertItem, RemoveItem and
 * ClearItems. The public IList<T> and non-generic IList members reduce to those calls plus
 * argument checks, casts and index-based searches. Collection-change handlers are held by a
 * CollectionChangedLockable built over a NotificationLock that wraps an optional caller-supplied
 * INotificationLock. AddRange and Swap do their per-item work inside the lockable's
 * GetLockedScopeNoAccumulation scope and raise one summary event after that scope is disposed.
 * Disposing releases both the lock and the lockable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Collections
{
	public abstract class ObservableList<T> : IObservableReadOnlyList<T>, IObservableList<T>, IList, IDisposable
	{
		/// <summary>
		/// Created lazily by SyncRoot on first access and returned unchanged afterwards.
		/// </summary>
		private object _syncRoot;
		private readonly CollectionChangedLockable _lockable;
		private readonly NotificationLock _lock;

		public T this[int index]
		{
			get
			{
				return GetItem(index);
			}
			set
			{
				SetItem(index, value);
			}
		}

		public int Count => GetCount();

		public bool IsReadOnly => false;

		/// <summary>
		/// Lets derived classes open the same locked scope that AddRange and Swap use, as
		/// SynchronizedObservableReadOnlyList does when it rebuilds itself.
		/// </summary>
		protected CollectionChangedLockable CollectionChangedLocakble => _lockable;

		/// <summary>
		/// Subscriptions are forwarded to the lockable, so handlers are stored and invoked there
		/// rather than in this class.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				_lockable.CollectionChanged += value;
			}

			remove
			{
				_lockable.CollectionChanged -= value;
			}
		}

		/// <summary>
		/// Appends by inserting at the current Count, so an override of InsertItem also controls
		/// Add.
		/// </summary>
		public virtual void Add(T item) => InsertItem(Count, item);

		public void Clear() => ClearItems();

		/// <summary>
		/// Walks the items through GetEnumerator; the static Equals handles null on either side, so
		/// a null item matches a stored null.
		/// </summary>
		public bool Contains(T item) => this.Any(i => Equals(i, item));

		protected abstract T GetItem(int index);

		protected abstract void SetItem(int index, T item);

		protected abstract int GetCount();

		protected ObservableList(INotificationLock notificationLock = null)
		{
			// The lock must exist before the lockable, which receives it in its constructor.
			_lock = new NotificationLock(notificationLock);
			_lockable = new CollectionChangedLockable(this, _lock);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			if (array == null)
			{
				throw new ArgumentNullException("Array is null.");
			}

			if (arrayIndex < 0)
			{
				throw new ArgumentOutOfRangeException("ArrayIndex is not a valid index.");
			}

			// Example: Count 3 and arrayIndex 2 need five slots, so a four-element array throws
			// here.
			if ((Count + arrayIndex) > array.Length)
			{
				throw new ArgumentException("Array is not large enough to contain this collection.");
			}

			for (int i = 0; i < Count; i++)
			{
				array[i + arrayIndex] = this[i];
			}
		}

		public int IndexOf(T item)
		{
			for (int i = 0; i < Count; i++)
			{
				if (Equals(this[i], item))
				{
					return i;
				}
			}

			return -1;
		}

		public void Insert(int index, T item) => InsertItem(index, item);

		protected abstract void InsertItem(int index, T item);

		public virtual bool Remove(T item)
		{
			// Only the first match is removed, and RemoveItem is not called at all when the item
			// is absent.
			var index = IndexOf(item);

			if (index < 0)
			{
				return false;
			}

			RemoveItem(index);

			return true;
		}

		public void RemoveAt(int index) => RemoveItem(index);

		protected abstract void RemoveItem(int index);

		protected abstract void ClearItems();

		public IEnumerator<T> GetEnumerator()
		{
			// Count and the indexer are re-read on each step, so changes made during enumeration
			// alter what is yielded instead of throwing.
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}

		#region IObservableList Implementation

		/// <summary>
		/// Returns -1 when the add left Count unchanged; otherwise it returns the index where the
		/// item was inserted, the Count before the add.
		/// </summary>
		public int Add(object value)
		{
			var lastCount = Count;
			Add((T)value);

			return Count == lastCount ? -1 : lastCount;
		}

		public void AddRange(IEnumerable<T> items)
		{
			if (items == null) throw new ArgumentNullException(nameof(items));

			// Materialising the sequence enumerates it only once and gives the event a fixed list;
			// an empty input returns without raising anything.
			var itemList = items.ToList();
			if (!itemList.Any()) return;

			// Captured before adding so it becomes the event's starting index; with Count 2 and
			// items a, b the event reports Add of a, b at index 2.
			var count = Count;
			using (_lockable.GetLockedScopeNoAccumulation())
			{
				foreach (var item in itemList)
				{
					Add(item);
				}
			}

			RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemList, count));
		}

		public bool Contains(object value)
		{
			// A value that is not a T, including null, gives false even when the list holds a null
			// item.
			if (value is T)
			{
				return Contains((T)value);
			}

			return false;
		}

		public bool IsFixedSize => false;

		public object SyncRoot => _syncRoot ?? (_syncRoot = new object());

		public bool IsSynchronized => false;

		public int IndexOf(object value)
		{
			if (value is T)
			{
				return IndexOf((T)value);
			}

			return -1;
		}

		public void Insert(int index, object value) => Insert(index, (T)value);

		public void Remove(object value) => Remove((T)value);

		public void CopyTo(Array array, int index) => CopyTo((T[])array, index);

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (T)value;
			}
		}

		public void Swap(IEnumerable<T> items)
		{
			using (_lockable.GetLockedScopeNoAccumulation())
			{
				// Clear runs first, so a null items argument throws only after the list has
				// already been emptied.
				Clear();
				AddItems(items);
			}

			// Reset is raised even when the new items are empty.
			RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		protected void RaiseCollectionChanged(NotifyCollectionChangedEventArgs args) => _lockable.RaiseCollectionChanged(args);

		private void LockableRaiseCollectionChanged(NotifyCollectionChangedEventArgs args) => _lockable.RaiseCollectionChanged(args);

		private void AddItems(IEnumerable<T> items)
		{
			// Same checks as AddRange but without an event, leaving notification to Swap.
			if (items == null) throw new ArgumentNullException(nameof(items));

			var itemList = items.ToList();
			if (!itemList.Any()) return;

			foreach (var item in itemList)
			{
				Add(item);
			}
		}

		#endregion

		#region IDisposable implementation

		/// <summary>
		/// Implementation of the dispose pattern to be used for derived classes.
		/// </summary>
		/// <param name="disposing">Indication if we are currently disposing the object (true) or in the finalizer (false).</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_lock?.Dispose();
				_lockable?.Dispose();
			}
		}

		/// <summary>
		/// Dispose all resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion // IDisposable implementation

		internal IEnumerable<Delegate> GetEventInvocationList(string eventName)
		{
			switch (eventName)
			{
				// Only the CollectionChanged event name is supported; any other name throws
				// NotSupportedException.
				case nameof(CollectionChanged): return _lockable.GetCollectionChangedInvocationList();
				default:
					throw new NotSupportedException($"Cannot get invocation list for event {eventName} in {GetType().Name}");
			}
		}
	}
}
