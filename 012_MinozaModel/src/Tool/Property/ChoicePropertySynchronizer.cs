/*
 * Mirrors a source choice property into a target choice property of another item type. The
 * constructor converts the source's available values into an observable item list plus a
 * source-to-target map. Bind rebuilds that list, copies the current selection and then follows
 * collection and selection changes; Unbind stops following them. Through the map, each source
 * value is converted once and its target item is reused when the list is reset or entries are
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool.Property
{
    /// <summary>
    /// Sets the value of a target choice property to always be a conversion of the value of a source choice property.
    /// </summary>
    /// <typeparam name="TItem">Type of the items in the target collection and value of the target value property.</typeparam>
    /// <typeparam name="TSource">Type of the items in the source collection and value of the source value property.</typeparam>
    internal class ChoicePropertySynchronizer<TItem, TSource> : IDisposable
    {
        private readonly IChoiceProperty<TSource> _sourceProperty;
        /// <summary>
        /// Unbind replaces this with a new empty list, so holders of an earlier AvailableItems
        /// reference keep the old list.
        /// </summary>
        private ObservableList<TItem> _items;
        /// <summary>
        /// Keys are source values, so a duplicate source value in AvailableValues makes
        /// Dictionary.Add throw.
        /// </summary>
        private IDictionary<TSource, TItem> _itemsMap;
        private readonly IConverter<TSource, TItem> _converter;

        private IChoiceProperty<TItem> _targetProperty;
        private PropertyChangeActionTrigger _selectedItemListener;

        public IObservableReadOnlyList<TItem> AvailableItems => _items;

        public ChoicePropertySynchronizer(IChoiceProperty<TSource> sourceProperty, IConverter<TSource, TItem> converter)
        {
            _sourceProperty = sourceProperty;
            _items = new LocalObservableList<TItem>();
            _itemsMap = new Dictionary<TSource, TItem>();
            _converter = converter;
            // Items built here stay in the map, so the ResetItems call in Bind reuses them instead
            // of converting again.
            AddItems(_sourceProperty.AvailableValues);
        }

        public void Dispose()
        {
            // Unbind throws when nothing is bound, so Dispose calls it only when a target is set.
            if (_targetProperty != null)
            {
                Unbind();
            }
        }

        /// <summary>
        /// Assigns the target property to synchronize with and rebuilds the items from the source collection.
        /// </summary>
        /// <param name="targetProperty">The target choice property.</param>
        public virtual void Bind(IChoiceProperty<TItem> targetProperty)
        {
            if (_targetProperty != null)
            {
                throw new InvalidOperationException("Already listening for changes");
            }
            _targetProperty = targetProperty;
            // The list and map must be rebuilt before the selection is copied, because the
            // selected item is found through the map.
            ResetItems();
            HandleSelectedItemChange(_sourceProperty.Value);
            _sourceProperty.AvailableValues.CollectionChanged += HandleCollectionChange;
            _selectedItemListener = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_sourceProperty, HandleSelectedItemChange);
        }

        /// <summary>
        /// Unregisters the target property and replaces the item collection with an empty one.
        /// </summary>
        public virtual void Unbind()
        {
            if (_targetProperty == null)
            {
                throw new InvalidOperationException("Not currently listening for changes");
            }
            _targetProperty = null;
            _items = new LocalObservableList<TItem>();
            _sourceProperty.AvailableValues.CollectionChanged -= HandleCollectionChange;
            _selectedItemListener.Dispose();
            _selectedItemListener = null;
        }

        /// <summary>
        /// Tries to get a target item from a corresponding source item.
        /// </summary>
        /// <param name="sourceItem">The source item.</param>
        /// <param name="item">The corresponding target item. If this method returns <see langword="false"/>, then the default value is returned.</param>
        /// <returns>Whether the corresponding target item could be found.</returns>
        protected bool TryGetItem(TSource sourceItem, out TItem item)
        {
            return _itemsMap.TryGetValue(sourceItem, out item);
        }

        /// <summary>
        /// Sets the target item that should be selected.
        /// </summary>
        /// <param name="item">The item to be selected.</param>
        protected void SetSelectedItem(TItem item)
        {
            // Requires a bound target, since _targetProperty is null before Bind and after Unbind.
            _targetProperty.Value = item;
        }

        private void HandleCollectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddItems(e.NewItems.Cast<TSource>(), e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveItems(e.OldItems.Cast<TSource>(), e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ReplaceItems(e.OldItems.Cast<TSource>(), e.NewItems.Cast<TSource>(), e.NewStartingIndex);
                    // A replace may swap the selected target item for a new one, so the current
                    // source value is selected again. Other actions leave the selection alone.
                    TrySelectItem(_sourceProperty.Value);
                    break;
                case NotifyCollectionChangedAction.Move:
                    MoveItems(e.OldStartingIndex, e.NewStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetItems();
                    break;
            }
        }

        private void HandleSelectedItemChange(TSource sourceItem)
        {
            TrySelectItem(sourceItem);
        }

        private void TrySelectItem(TSource sourceItem)
        {
            // A null source value clears the target. A value with no mapped item leaves the
            // target's selection unchanged.
            if (sourceItem == null)
            {
                _targetProperty.Value = default(TItem);
                return;
            }
            if (TryGetItem(sourceItem, out TItem targetItem))
            {
                _targetProperty.Value = targetItem;
            }
        }

        private void AddItems(System.Collections.Generic.IEnumerable<TSource> sourceItems, int index = -1)
        {
            // A negative index means append. Items are then inserted one after another; for
            // example, adding a and b at index 2 puts a at 2 and b at 3.
            if (index < 0)
            {
                index = _items.Count;
            }
            foreach (TSource sourceItem in sourceItems)
            {
                TItem targetItem = CreateTargetItem(sourceItem);
                _itemsMap.Add(sourceItem, targetItem);
                _items.Insert(index, targetItem);
                index++;
            }
        }

        private void RemoveItems(System.Collections.Generic.IEnumerable<TSource> sourceItems, int index = -1)
        {
            foreach (TSource sourceItem in sourceItems)
            {
                // With a known start index, the same position is removed each time because later
                // items shift down. Without one, each item is found through the map. The map entry
                // is dropped in both cases.
                if (index >= 0)
                {
                    _items.RemoveAt(index);
                }
                else if (_itemsMap.TryGetValue(sourceItem, out TItem targetItem))
                {
                    _items.Remove(targetItem);
                }
                _itemsMap.Remove(sourceItem);
            }
        }

        private void ReplaceItems(System.Collections.Generic.IEnumerable<TSource> oldItems, System.Collections.Generic.IEnumerable<TSource> newItems, int index = -1)
        {
            // Without a start index, the position comes from the first old item's target. A
            // position that cannot be found throws.
            if (index < 0 && _itemsMap.TryGetValue(oldItems.First(), out TItem firstItem))
            {
                index = _items.IndexOf(firstItem);
            }
            if (index < 0)
            {
                throw new InvalidOperationException("Item does not exist");
            }
            // Old targets are kept aside, so a new source value equal to an old one gets its
            // existing target back instead of a new conversion. An old value missing from the map
            // throws KeyNotFoundException.
            Dictionary<TSource, TItem> oldItemsMap = new Dictionary<TSource, TItem>();
            foreach (TSource sourceItem in oldItems)
            {
                oldItemsMap.Add(sourceItem, _itemsMap[sourceItem]);
                _itemsMap.Remove(sourceItem);
            }

            int currentOffset = 0;
            foreach (TSource sourceItem in newItems)
            {
                TItem targetItem = GetOrCreateTargetItem(sourceItem, oldItemsMap);
                // New items overwrite consecutive positions, starting at index.
                _items[index + currentOffset] = targetItem;
                _itemsMap.Add(sourceItem, targetItem);
                currentOffset++;
            }
        }

        private void MoveItems(int oldIndex, int newIndex, int count)
        {
            // Items are taken out at oldIndex one by one and then inserted at newIndex in order.
            // For example, moving one item from 0 to 2 in [a, b, c, d] gives [b, c, a, d].
            TItem[] toMove = new TItem[count];
            for (int i = 0; i < count; i++)
            {
                toMove[i] = _items[oldIndex];
                _items.RemoveAt(oldIndex);
            }
            for (int i = 0; i < count; i++)
            {
                _items.Insert(newIndex + i, toMove[i]);
            }
        }

        private void ResetItems()
        {
            // Targets for source values that are still present are reused from the old map; values
            // that are gone are dropped along with it.
            IDictionary<TSource, TItem> oldItemsMap = _itemsMap;
            _itemsMap = new Dictionary<TSource, TItem>();
            List<TItem> newItems = new List<TItem>(_sourceProperty.AvailableValues.Count);
            foreach (TSource sourceItem in _sourceProperty.AvailableValues)
            {
                TItem targetItem = GetOrCreateTargetItem(sourceItem, oldItemsMap);
                _itemsMap.Add(sourceItem, targetItem);
                newItems.Add(targetItem);
            }
            // The whole new list is passed to Swap in one call instead of being edited entry by
            // entry.
            _items.Swap(newItems);
        }

        private TItem GetOrCreateTargetItem(TSource sourceItem, IDictionary<TSource, TItem> itemsMap)
        {
            if (!itemsMap.TryGetValue(sourceItem, out TItem targetItem))
            {
                targetItem = CreateTargetItem(sourceItem);
            }
            return targetItem;
        }

        private TItem CreateTargetItem(TSource sourceItem)
        {
            // The converter is called only for source values that have no target item yet.
            return _converter.Convert(sourceItem);
        }
    }
}
