/*
 * Exercises the observable collections of BaseUtil.Net.Collections. It covers a NotificationLock's
 * locked scope holding change events back until it ends, the add, replace and remove events of a
 * dictionary, and a covariant dictionary read through its base-type view. It also covers lists
 * that mirror, join or proxy other lists, the non-generic IList.Add, and weak event subscriptions.
 * Each test builds its own collections and lock, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class CollectionTests
	{
		/// <summary>
		/// Convert halves and ConvertBack doubles; with integer division, Convert drops the
		/// remainder of an odd number, so 3 becomes 1.
		/// </summary>
		private sealed class Doubler : IConverter<int, int>
		{
			public int Convert(int value) => value / 2;
			public int ConvertBack(int value) => value * 2;
		}

		private class Animal { }
		private sealed class Dog : Animal { }

		[Fact]
		public void LockedScopeHoldsListEventsUntilItEnds()
		{
			var notificationLock = new NotificationLock();
			var list = new LocalObservableList<int>(notificationLock);
			var actions = new List<NotifyCollectionChangedAction>();
			list.CollectionChanged += (s, e) => actions.Add(e.Action);

			// Both adds happen inside the scope, so no event may arrive before the scope is
			// disposed.
			using (notificationLock.GetLockedScope())
			{
				list.Add(1);
				list.Add(2);
				Assert.Empty(actions);
			}

			// Once the scope ends, the held events arrive in the order the items went in.
			Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add }, actions.ToArray());
		}

		[Fact]
		public void DictionaryRaisesAddReplaceRemoveAndHoldsThemUnderLock()
		{
			var notificationLock = new NotificationLock();
			var dictionary = new ObservableDictionary<string, int>(notificationLock);
			var events = new List<NotifyCollectionChangedEventArgs>();
			dictionary.CollectionChanged += (s, e) => events.Add(e);

			dictionary.Add("a", 1);
			dictionary["a"] = 2;
			Assert.True(dictionary.Remove("a"));
			// Removing a key that is already gone returns false and raises nothing, so only three
			// events are recorded.
			Assert.False(dictionary.Remove("a"));
			Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Remove },
				events.ConvertAll(e => e.Action).ToArray());
			// The Replace event carries the pair as it was before the set, ("a", 1), in OldItems.
			Assert.Equal(new KeyValuePair<string, int>("a", 1), events[1].OldItems[0]);

			events.Clear();
			using (notificationLock.GetLockedScope())
			{
				// Swap replaces the whole content. Under the lock its events wait, and once the
				// scope ends they arrive as a Reset followed by an Add.
				dictionary.Swap(new[] { new KeyValuePair<string, int>("b", 3) });
				Assert.Empty(events);
			}

			Assert.Equal(new[] { NotifyCollectionChangedAction.Reset, NotifyCollectionChangedAction.Add }, events.ConvertAll(e => e.Action).ToArray());
			Assert.Equal(3, dictionary["b"]);
		}

		[Fact]
		public void CovariantDictionaryReadsAsBaseType()
		{
			var dog = new Dog();
			var dictionary = new ObservableCovariantDictionary<int, Animal, Dog>();
			dictionary.Add(1, dog);

			// The view typed on Animal returns the very Dog instance that was stored, and its keys
			// and ContainsValue agree with the Dog-typed dictionary.
			IObservableReadOnlyDictionary<int, Animal> view = dictionary;
			Assert.Same(dog, view[1]);
			Assert.Equal(new[] { 1 }, view.Keys);
			Assert.True(view.ContainsValue(dog));
		}

		[Fact]
		public void SynchronizedListFollowsItsSourceThroughEveryChange()
		{
			var source = new LocalObservableList<int>(new[] { 1, 2, 3 });
			// The expected mirror values are ConvertBack of each source item, so {1, 2, 3} reads
			// {2, 4, 6}. After Add(4), [0] = 10 and RemoveAt(1), the source is {10, 3, 4} and the
			// mirror {20, 6, 8}.
			var mirror = new SynchronizedObservableReadOnlyList<int, int>(source, new Doubler());
			Assert.Equal(new[] { 2, 4, 6 }, mirror);

			source.Add(4);
			source[0] = 10;
			source.RemoveAt(1);
			Assert.Equal(new[] { 20, 6, 8 }, mirror);
		}

		[Fact]
		public void NonGenericAddReturnsTheIndexOfTheItem()
		{
			// Two items before the add, so the new item goes in at index 2.
			var list = new LocalObservableList<int>(new[] { 1, 2 });
			// IList.Add returns the position of the added item, which the generic Add does not,
			// hence the cast.
			int index = ((System.Collections.IList)list).Add(3);
			Assert.Equal(2, index);
			Assert.Equal(3, list[index]);
		}

		[Fact]
		public void CompositeAndProxyListsRelaySourceEvents()
		{
			var first = new LocalObservableList<int>(new[] { 1 });
			var second = new LocalObservableList<int>(new[] { 2 });
			// The composite shows first's items and then second's, so {1} and {2} read {1, 2}. One
			// add on second gives {1, 2, 3} and exactly one event.
			var composite = new CompositeObservableReadOnlyList<int>(first, second);
			var proxy = new ProxyReadOnlyObservableList<int>(first);
			int compositeEvents = 0, proxyEvents = 0;
			composite.CollectionChanged += (s, e) => compositeEvents++;
			proxy.CollectionChanged += (s, e) => proxyEvents++;

			second.Add(3);
			Assert.Equal(new[] { 1, 2, 3 }, composite);
			Assert.Equal(1, compositeEvents);

			// Once swapped, the proxy reads second's items, {2, 3}. Exactly one event reaches it
			// across the swap and first.Add(9).
			proxy.Swap(second);
			first.Add(9);
			Assert.Equal(new[] { 2, 3 }, proxy);
			Assert.Equal(1, proxyEvents);
		}

		private sealed class Listener
		{
			public int Calls;
			public void OnChanged(object sender, NotifyCollectionChangedEventArgs e) => Calls++;
		}

		[Fact]
		public void WeakHandlerIsCalledUntilRemoved()
		{
			var dictionary = new ObservableDictionary<int, int>();
			var listener = new Listener();
			EventHandler<NotifyCollectionChangedEventArgs> handler = listener.OnChanged;

			// The handler is subscribed by event name, and the listener stays reachable through
			// the local read in the final assert. Only the add made before RemoveHandler reaches
			// it, so Calls ends at 1.
			WeakEventHandler.AddHandler(dictionary, nameof(dictionary.CollectionChanged), handler);
			dictionary.Add(1, 1);
			WeakEventHandler.RemoveHandler(dictionary, nameof(dictionary.CollectionChanged), handler);
			dictionary.Add(2, 2);

			Assert.Equal(1, listener.Calls);
		}
	}
}
