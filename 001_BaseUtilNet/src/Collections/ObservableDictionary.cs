/*
 * Keeps a plain Dictionary as the store and reports each edit as a collection change whose items
 * are KeyValuePair values. Every mutating method changes the inner dictionary first and raises
 * afterwards, so a handler that reads the dictionary sees the state after the edit. Read members
 * pass straight through to the inner dictionary and raise nothing. All events go through one
 * CollectionChangedLockable, which derived classes can reach and which Dispose releases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Collections
{
	/// <summary>
	/// Dictionary that raises collection change events through a lockable, so a notification lock
	/// holds them back until it is released. Events carry KeyValuePair items: Add and Remove for
	/// single edits, Replace when the indexer overwrites a key, Reset for Clear. Swap raises Reset
	/// followed by one Add with the new items.
	/// </summary>
	public class ObservableDictionary<TKey, TValue> : IObservableDictionary<TKey, TValue>, IObservableReadOnlyDictionary<TKey, TValue>, IDisposable
	{
		/// <summary>
		/// The store. A given source is copied into a new dictionary, so later edits to that source
		/// are not seen here.
		/// </summary>
		private readonly Dictionary<TKey, TValue> _dictionary;
		/// <summary>
		/// Owns the subscribers and raises each event, or holds it back while the lock is held.
		/// </summary>
		private readonly CollectionChangedLockable _lockable;

		public ObservableDictionary(INotificationLock notificationLock = null)
			: this(null, notificationLock)
		{
		}

		public ObservableDictionary(IDictionary<TKey, TValue> source, INotificationLock notificationLock)
		{
			// With a null source the dictionary starts empty. A copy raises no events for the
			// items it starts with.
			_dictionary = source == null ? new Dictionary<TKey, TValue>() : new Dictionary<TKey, TValue>(source);
			_lockable = new CollectionChangedLockable(this, notificationLock);
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add { _lockable.CollectionChanged += value; }
			remove { _lockable.CollectionChanged -= value; }
		}

		public virtual TValue this[TKey key]
		{
			get { return _dictionary[key]; }
			set
			{
				// The old value is read before the write so the Replace event can carry it. For
				// example, setting "a" from 1 to 2 raises Replace with new item (a,2) and old item
				// (a,1). Writing an equal value still raises Replace.
				if (_dictionary.TryGetValue(key, out var oldValue))
				{
					_dictionary[key] = value;
					RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
						new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue)));
				}
				else
				{
					// A missing key is added, so the setter raises Add rather than Replace.
					_dictionary[key] = value;
					RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
						new KeyValuePair<TKey, TValue>(key, value)));
				}
			}
		}

		public int Count => _dictionary.Count;

		public bool IsReadOnly => false;

		public IEnumerable<TKey> Keys => _dictionary.Keys;

		public ICollection<TValue> Values => _dictionary.Values;

		ICollection<TKey> IDictionary<TKey, TValue>.Keys => _dictionary.Keys;

		IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => _dictionary.Values;

		public virtual void Add(TKey key, TValue value)
		{
			// Dictionary.Add throws on a duplicate key before any event is raised.
			_dictionary.Add(key, value);
			RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
				new KeyValuePair<TKey, TValue>(key, value)));
		}

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			// Goes through the virtual Add, so an override also covers pair adds.
			Add(item.Key, item.Value);
		}

		public virtual void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
		{
			if (items == null) throw new ArgumentNullException(nameof(items));

			// The items are materialized once, so the same list is both stored and carried by the
			// event.
			var itemList = items.ToList();
			// An empty input raises no event.
			if (!itemList.Any()) return;

			foreach (var item in itemList)
			{
				_dictionary.Add(item.Key, item.Value);
			}

			// One Add event carries every item. For example, three pairs give one event whose
			// NewItems holds three entries, not three events.
			RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemList));
		}

		public virtual void Swap(IEnumerable<KeyValuePair<TKey, TValue>> items)
		{
			if (items == null) throw new ArgumentNullException(nameof(items));

			// The items are materialized before Clear. Items enumerated lazily from this same
			// dictionary are therefore read before it is emptied.
			var itemList = items.ToList();
			_dictionary.Clear();
			foreach (var item in itemList)
			{
				_dictionary.Add(item.Key, item.Value);
			}

			// Reset is raised even when the new list is empty. The Add that follows lets handlers
			// rebuild from the new items.
			RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			if (itemList.Any())
			{
				RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemList));
			}
		}

		public virtual void Clear()
		{
			_dictionary.Clear();
			RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		public virtual bool Remove(TKey key)
		{
			// A missing key returns false and raises nothing. The value is fetched first so the
			// Remove event can carry the full pair.
			if (!_dictionary.TryGetValue(key, out var value)) return false;

			_dictionary.Remove(key);
			RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
				new KeyValuePair<TKey, TValue>(key, value)));
			return true;
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			// Removes only when both the key and the value match, using the value type's default
			// equality. A matching key with another value returns false.
			if (!Contains(item)) return false;

			// Delegates to the virtual Remove(key), which raises the event.
			return Remove(item.Key);
		}

		public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);

		public bool ContainsKey(TKey key) => _dictionary.ContainsKey(key);

		public bool ContainsValue(TValue value) => _dictionary.ContainsValue(value);

		public bool TryGetValue(TKey key, out TValue value) => _dictionary.TryGetValue(key, out value);

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dictionary.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Holds the change events back until the returned scope is disposed.
		/// </summary>
		public IDisposable GetLockedScope() => _lockable.GetLockedScope();

		/// <summary>
		/// Every raise in this class funnels through here, so a held lock delays all of them.
		/// </summary>
		protected void RaiseCollectionChanged(NotifyCollectionChangedEventArgs args) => _lockable.RaiseCollectionChanged(args);

		/// <summary>
		/// The change notifier of the dictionary, for derived collections that hold notices back.
		/// </summary>
		protected CollectionChangedLockable CollectionChangedLockable => _lockable;

		/// <summary>
		/// Only the lockable is released. A call with disposing false does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_lockable.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Accepts only the CollectionChanged event name; any other name throws
		/// NotSupportedException. WeakEventHandler reads the handlers through it.
		/// </summary>
		internal IEnumerable<Delegate> GetEventInvocationList(string eventName)
		{
			switch (eventName)
			{
				// Returns the handlers held by the lockable, since subscriptions are stored there
				// and not in this class.
				case nameof(CollectionChanged): return _lockable.GetCollectionChangedInvocationList();
				default:
					throw new NotSupportedException($"Cannot get invocation list for event {eventName} in {GetType().Name}");
			}
		}
	}
}
