/*
 * Relays PropertyChanged notifications from every item of a source collection to its own
 * subscribers. It attaches to the items only while at least one subscriber exists. The custom
 * event accessors hold subscribers in a set. The first subscriber attaches to the items if a
 * source was given, and removing the last one detaches them. ChangeSource swaps the items and name
 * filter and reattaches when subscribers exist. Each attachment stores a detach action in a
 * composite, which UnsubscribeItems clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;

namespace Minoza.Model.Tool.Property
{
    /// <summary>
    /// Triggers an action each time a property change is detected in an item of the source collection.
    /// </summary>
    internal class NotifyPropertyChangedChildActionTrigger : INotifyPropertyChanged, IDisposable
    {
        private readonly DisposableComposite _unsubscribers;
        /// <summary>
        /// Because this is a set, subscribing the same delegate twice registers it once, and one
        /// removal drops it.
        /// </summary>
        private readonly HashSet<PropertyChangedEventHandler> _clients;

        private System.Collections.Generic.IEnumerable<INotifyPropertyChanged> _items;
        private string[] _propertyNameFilter;

        public bool GotClient => _clients.Count > 0;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _clients.Add(value);
                if (_clients.Count == 1 && _items != null)
                {
                    SubscribeItems();
                }
                // Raised after every add or remove, even when the set did not change.
                ClientCountChanged?.Invoke();
            }
            remove
            {
                _clients.Remove(value);
                if (_clients.Count == 0)
                {
                    UnsubscribeItems();
                }
                ClientCountChanged?.Invoke();
            }
        }
        public event Action ClientCountChanged;

        public NotifyPropertyChangedChildActionTrigger()
        {
            _unsubscribers = new DisposableComposite();
            _clients = new HashSet<PropertyChangedEventHandler>();
        }

        public void Dispose()
        {
            // Before any ChangeSource call, Dispose does nothing and leaves subscribers
            // registered.
            if (_items == null)
            {
                return;
            }
            _unsubscribers.Dispose();
            _items = null;
            _propertyNameFilter = null;
            _clients.Clear();
        }

        /// <summary>
        /// Changes the source items list.
        /// </summary>
        /// <param name="items">The new collection of items.</param>
        /// <param name="propertyNameFilter">An array of property names to accept. If null, all properties are accepted.</param>
        public void ChangeSource(System.Collections.Generic.IEnumerable<INotifyPropertyChanged> items, string[] propertyNameFilter = null)
        {
            items.ThrowIfNull(nameof(items));
            _items = items;
            _propertyNameFilter = propertyNameFilter;
            // The collection is enumerated only when attaching. Items added to it later are not
            // followed until the next ChangeSource, or until subscribers go from none to one.
            UnsubscribeItems();
            if (_clients.Count > 0)
            {
                SubscribeItems();
            }
        }

        private void UnsubscribeItems()
        {
            _unsubscribers.Clear();
        }

        private void SubscribeItems()
        {
            if (_propertyNameFilter == null)
            {
                foreach (INotifyPropertyChanged item in _items)
                {
                    item.PropertyChanged += OnItemPropertyChangedNoFilter;
                    // Each lambda captures its own loop item, so every detach action removes the
                    // handler from the item it was added to.
                    _unsubscribers.Add(new DelegatedDisposer(() => item.PropertyChanged -= OnItemPropertyChangedNoFilter));
                }
            }
            else
            {
                foreach (INotifyPropertyChanged item in _items)
                {
                    item.PropertyChanged += OnItemPropertyChangedFiltered;
                    _unsubscribers.Add(new DelegatedDisposer(() => item.PropertyChanged -= OnItemPropertyChangedFiltered));
                }
            }
        }

        private void OnItemPropertyChangedNoFilter(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(sender, e);
        }

        private void OnItemPropertyChangedFiltered(object sender, PropertyChangedEventArgs e)
        {
            if (_propertyNameFilter == null)
            {
                return;
            }
            // Only property names in the filter are forwarded. For example, with the filter
            // ["Value"], a change to "Name" is ignored.
            if (!_propertyNameFilter.Contains(e.PropertyName))
            {
                return;
            }
            RaisePropertyChanged(sender, e);
        }

        private void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (PropertyChangedEventHandler client in _clients)
            {
                // The item, not this trigger, is passed on as the sender.
                client(sender, e);
            }
        }
    }
}
