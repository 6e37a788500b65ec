/*
 * Maintains a read-only dictionary that mirrors an observable source dictionary, translating each
 * source key and value into this dictionary's types through the converters' ConvertBack. The
 * contents are filled once from the source and then kept in step by handling its CollectionChanged
 * events. SetObservableDictionary can re-point the mirror at another source. Public mutators
 * throw, so the mirror changes only through base-class methods called from the private helpers.
 * When disposeItems is set, values are disposed as they leave the mirror and on Dispose.
 */
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Minoza.Model.Tool
{
	public class SynchronizedObservableReadOnlyDictionary<TKey1, TValue1, TKey2, TValue2> : ObservableDictionary<TKey1, TValue1>
	{
		private readonly IConverter<TKey1, TKey2> _keyConverter;

		private readonly IConverter<TValue1, TValue2> _valueConverter;

		private readonly bool _disposeItems;

		private IObservableReadOnlyDictionary<TKey2, TValue2> _sourceDictionary;

		public SynchronizedObservableReadOnlyDictionary(IObservableReadOnlyDictionary<TKey2, TValue2> sourceDictionary, IConverter<TKey1, TKey2> keyConverter, IConverter<TValue1, TValue2> valueConverter, bool disposeItems, INotificationLock notificationLock = null)
			: base(notificationLock)
		{
			if (keyConverter == null)
			{
				throw new ArgumentNullException("keyConverter");
			}

			if (valueConverter == null)
			{
				throw new ArgumentNullException("valueConverter");
			}

			// A null source is accepted and leaves the mirror empty and unsubscribed.
			_sourceDictionary = sourceDictionary;
			_keyConverter = keyConverter;
			_valueConverter = valueConverter;
			_disposeItems = disposeItems;

			FillBaseDictionary();
			RegisterToSourceEvents();
		}

		/// <summary>
		/// Order matters: detaching first keeps events from the old source away from the new
		/// contents, and clearing before filling makes the refill start from an empty mirror. Owned
		/// values of the old contents are disposed during the clear.
		/// </summary>
		public void SetObservableDictionary(IObservableReadOnlyDictionary<TKey2, TValue2> observableDictionary)
		{
			UnregisterFromSourceEvents();

			_sourceDictionary = observableDictionary;
			InternalClear();
			FillBaseDictionary();

			RegisterToSourceEvents();
		}

		private void RegisterToSourceEvents()
		{
			if (_sourceDictionary != null)
			{
				_sourceDictionary.CollectionChanged += SynchronizedCollectionChanged;
			}
		}

		private void UnregisterFromSourceEvents()
		{
			if (_sourceDictionary != null)
			{
				_sourceDictionary.CollectionChanged -= SynchronizedCollectionChanged;
			}
		}

		private void FillBaseDictionary()
		{
			if (_sourceDictionary == null)
			{
				return;
			}

			foreach (var item in _sourceDictionary)
			{
				// base.Add is required here and in InternalAdd because this class overrides Add to
				// throw.
				base.Add(_keyConverter.ConvertBack(item.Key), _valueConverter.ConvertBack(item.Value));
			}
		}

		private void SynchronizedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					InternalAdd(e.NewItems.Cast<KeyValuePair<TKey2, TValue2>>());
					break;
				case NotifyCollectionChangedAction.Remove:
					InternalRemove(e.OldItems.Cast<KeyValuePair<TKey2, TValue2>>());
					break;
				// A replaced entry is handled as removal of the old pair followed by addition of
				// the new one, so an owned old value is disposed before its replacement is added.
				case NotifyCollectionChangedAction.Replace:
					InternalRemove(e.OldItems.Cast<KeyValuePair<TKey2, TValue2>>());
					InternalAdd(e.NewItems.Cast<KeyValuePair<TKey2, TValue2>>());
					break;
				case NotifyCollectionChangedAction.Move:
					throw new NotImplementedException();
				// Reset only empties the mirror, disposing owned values; nothing is refilled from
				// the source here.
				case NotifyCollectionChangedAction.Reset:
					InternalClear();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void InternalRemove(IEnumerable<KeyValuePair<TKey2, TValue2>> items)
		{
			foreach (var item in items)
			{
				var key1 = _keyConverter.ConvertBack(item.Key);
				// The value must be disposed before base.Remove, because DisposeItem looks it up
				// by key in this dictionary.
				DisposeItem(key1);
				base.Remove(key1);
			}
		}

		private void InternalAdd(IEnumerable<KeyValuePair<TKey2, TValue2>> items)
		{
			foreach (var item in items)
			{
				base.Add(_keyConverter.ConvertBack(item.Key), _valueConverter.ConvertBack(item.Value));
			}
		}

		private void InternalClear()
		{
			DisposeAllItems();
			base.Clear();
		}

		private void DisposeAllItems()
		{
			if (!_disposeItems)
			{
				return;
			}

			foreach (var key in Keys)
			{
				DisposeItem(key);
			}
		}

		private void DisposeItem(TKey1 key)
		{
			if (!_disposeItems)
			{
				return;
			}

			(base[key] as IDisposable)?.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				UnregisterFromSourceEvents();
				DisposeAllItems();
			}

			base.Dispose(disposing);
		}

		public override void Add(TKey1 key, TValue1 value)
		{
			throw new NotSupportedException("Collection is read only.");
		}

		public override void AddRange(IEnumerable<KeyValuePair<TKey1, TValue1>> items)
		{
			throw new NotSupportedException("Collection is read only.");
		}

		public override void Clear()
		{
			throw new NotSupportedException("Collection is read only.");
		}

		public override bool Remove(TKey1 key)
		{
			throw new NotSupportedException("Collection is read only.");
		}

		public override void Swap(IEnumerable<KeyValuePair<TKey1, TValue1>> items)
		{
			throw new NotSupportedException("Collection is read only.");
		}

		public override TValue1 this[TKey1 key]
		{
			get { return base[key]; }
			set { throw new NotSupportedException("Collection is read only."); }
		}
	}
}
