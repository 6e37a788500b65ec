/*
 * Keeps a keyed, observable view of a group's gates for C-Scan, together with a selector for the
 * current gate. On construction and on each UpdateGates call, the accessor reads the group's gate
 * list and pushes it into a CScanGateCollection through SetContents. It carries over the selected
 * gate's ID, or gate A when nothing is selected. The collection refuses direct add, remove and
 * swap calls, so SetContents is the only way to refill it. SetContents rebuilds the entries and
 * the selector's choices under locks, then raises one Reset notification. Disposing the accessor
 * disposes the collection, which disposes any disposable gates it holds.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.UltrasoundTechnology;

    /// <summary>
    /// Accessor for Gates used in C-Scan.
    /// Not part of the model, just here to sort Gate per group.
    /// </summary>
    internal sealed class CScanGateAccessor : IInternalCscanGateAccessor
    {
        private CScanGateCollection<GateID> _gatesByGroup;
        private readonly IObservableReadOnlyList<IGate> _modelGroupGates;

        public ICScanGateCollection<GateID> ByGroupGates => _gatesByGroup;

        public CScanGateAccessor(IObservableReadOnlyList<IGate> modelGroupGates)
        {
            modelGroupGates.ThrowIfNull(nameof(modelGroupGates));

            _modelGroupGates = modelGroupGates;

            _gatesByGroup = new CScanGateCollection<GateID>();
            UpdateGates();
        }

        public void Dispose()
        {
            _gatesByGroup?.Dispose();
            // Clearing the field makes a repeated Dispose call do nothing, through the
            // null-conditional call above.
            _gatesByGroup = null;
        }

        public void UpdateGates()
        {
            UpdateGatesByGroup();
        }

        private void UpdateGatesByGroup()
        {
            // Keeps the choice across refreshes. Example: if gate B is selected and is still in
            // the new list, SetContents reselects B; if B was removed, the selector becomes null.
            var currentValueId = _gatesByGroup.Selector.Value?.ID ?? (uint) GateID.A;
            // Each gate's numeric ID is cast to GateID to form its key; the sequence is only
            // enumerated inside SetContents.
            var newContents = _modelGroupGates.Select(gate => new KeyValuePair<GateID, IGate>((GateID)gate.ID, gate));
            _gatesByGroup.SetContents(newContents, (GateID) currentValueId);
        }

        public IChoiceProperty<IGate> GetCurrentGateSelector()
        {
            return ByGroupGates.Selector;
        }

        public IGate GetGate(uint gateId)
        {
            try
            {
                // First throws when no available gate has this ID; that failure, or any other,
                // surfaces as an ArgumentException without the inner exception.
                return GetCurrentGateSelector().AvailableValues.First(g => g.ID == gateId);
            }
            catch (Exception)
            {
                throw new ArgumentException("the Gate Id is invalid");
            }
        }

        public void SetCurrentGateReadOnly(bool isReadOnly)
        {
            _gatesByGroup.SetCurrentGateReadOnly(isReadOnly);
        }


        public void RestoreGateSelection(bool areGatesByContext, uint selectedContextId, GateID selectedGateId)
        {
            // An ID not present in the collection leaves the current selection unchanged, because
            // SetSelection returns early.
            ByGroupGates.SetSelection(selectedGateId);
        }
    }

    /// <summary>
    /// Gate dictionary keyed by TKey that also exposes a choice property over the same gates;
    /// SetContents keeps the keyed entries and the selector's available values in step.
    /// </summary>
    public class CScanGateCollection<TKey> : ObservableReadOnlyGateCollection<TKey>, ICScanGateCollection<TKey>
    {
        private readonly BaseUtil.Net.Value.ChoiceValue<IGate> _selectorValue;
        private readonly BaseUtil.Net.Collections.ObservableList<IGate> _selectorAllValues;
        private readonly BaseUtil.Net.Value.Presentation.ChoiceProperty<IGate> _selector;

        private readonly BaseUtil.Net.Lock.NotificationLock _selectorLock;
        /// <summary>
        /// True only while SetContents runs base.Swap; it lets the overridden Add and AddRange
        /// accept calls during the swap, and it stops Clear from disposing gates or emptying the
        /// selector then.
        /// </summary>
        private bool _swapping;

        public IChoiceProperty<IGate> Selector => _selector;

        public CScanGateCollection()
            :base(BaseUtil.Net.Utilities.NotificationLockProvider.Instance.PropertyChangedLock)
        {
            var propertyChangedLock = BaseUtil.Net.Utilities.NotificationLockProvider.Instance.PropertyChangedLock;
            // The selector's list, value and property all share this lock, built on the shared
            // property-changed lock, so SetContents can update them in one locked scope.
            _selectorLock = new BaseUtil.Net.Lock.NotificationLock(propertyChangedLock);

            using (Minoza.Model.Tool.BuilderUtils.CreateChoiceValueBuilder<IGate>(out var valueBuilder, _selectorLock))
            {
                _selectorAllValues = new BaseUtil.Net.Collections.LocalObservableList<IGate>(_selectorLock);

                // The value starts with no gate and takes its choices from _selectorAllValues, so
                // swapping that list changes what the selector offers.
                _selectorValue = valueBuilder
                    .SetValue((IGate)null)
                    .SetAvailableItemsExternal(_selectorAllValues)
                    .BuildResult("Selector_Value");
            }

            using (Minoza.Model.Tool.BuilderUtils.CreateChoicePropertyBuilder<IGate>(out var propertyBuilder, _selectorLock))
            {
                _selector = propertyBuilder
                    .SetSourceValue(_selectorValue)
                    .BuildResult("Selector_Property");
            }
        }

        public void SetContents(IEnumerable<KeyValuePair<TKey, IGate>> items, TKey selectedGate)
        {
            // Materialized once because the items are read three times: for the keyed swap, for
            // the selector's choices and to find the selected gate.
            var listItems = items.ToList();
            using (CollectionChangedLockable.GetLockedScopeNoAccumulation())
            {
                _swapping = true;
                base.Swap(listItems);
                _swapping = false;
            }

            using (_selectorLock.GetLockedScope())
            {
                _selectorAllValues.Swap(listItems.Select(item => item.Value));
                // FirstOrDefault over key/value pairs yields a default pair when no key matches,
                // and its Value is null, so an unknown selectedGate clears the selection. Example:
                // keys A and B with selectedGate C give null.
                _selectorValue.Value = listItems.FirstOrDefault(item => item.Key.Equals(selectedGate)).Value;
            }

            // One Reset is raised after both locked scopes end, so listeners are notified only
            // once the keyed entries and the selector agree.
            RaiseCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        public override void Add(TKey key, IGate value)
        {
            if (!_swapping)
            {
                throw new NotSupportedException("Cannot directly add items this this collection. Use SetContents instead.");
            }

            base.Add(key, value);
        }

        public override void AddRange(IEnumerable<KeyValuePair<TKey, IGate>> items)
        {
            if (!_swapping)
            {
                throw new NotSupportedException("Cannot directly add items this this collection. Use SetContents instead.");
            }

            base.AddRange(items);
        }

        /// <summary>
        /// Removal and external swaps are refused outright; contents change only through
        /// SetContents.
        /// </summary>
        public override bool Remove(TKey key)
        {
            throw new NotSupportedException();
        }

        public override void Swap(IEnumerable<KeyValuePair<TKey, IGate>> items)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Disposes the current gates before removing them, except during a swap. During a swap
        /// the selector is left alone because SetContents refills it right after.
        /// </summary>
        public override void Clear()
        {
            if (!_swapping) { DisposeAllItems(); }
            base.Clear();
            if (_swapping)
            {
                return;
            }

            _selectorAllValues.Clear();
            _selectorValue.Value = null;
        }

        private void DisposeAllItems()
        {
            // Only gates that implement IDisposable are disposed; the others are left as they are.
            foreach (var gate in Values)
            {
                if (gate is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Items and selector parts are released only when disposing is true; on the finalizer
            // path only the base cleanup runs.
            if (!disposing)
            {
                return;
            }

            DisposeAllItems();

            _selectorAllValues.Dispose();
            _selector.Dispose();
            _selectorLock.Dispose();
        }

        public void SetCurrentGateReadOnly(bool isReadOnly)
        {
            // Changes only the selector's read-only flag; the gates themselves are untouched.
            _selector.IsReadOnly = isReadOnly;
        }

        public void SetSelection(TKey key)
        {
            if (!this.TryGetValue(key, out var gate)) { return; }
            _selector.SetValue(gate);
        }
    }
}
