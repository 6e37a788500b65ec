/*
 * Exposes a read-only observable list of gates whose source list can be swapped at run time.
 * SetSourceList unhooks the previous source, subscribes to the new one and raises a Reset and then
 * an Add covering the whole new list, so listeners can rebuild. After that, each source
 * CollectionChanged is re-raised with this proxy as sender. Dispose only unhooks the current
 * source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseUtil.Net.Collections;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// This class act as a bridge between the GateCollectionModel and the TimeCorrectedGainCurveEditor.GateCollectionModel.
    /// </summary>
    sealed class GateCollectionProxy: IObservableReadOnlyList<Gate>
    {
        /// <summary>
        /// Null until SetSourceList is first called, so the indexer, Count and enumerators need a
        /// source set beforehand.
        /// </summary>
        private LocalObservableList<Gate> _sourceGates;

        public Gate this[int index] => _sourceGates[index];
        public int Count => _sourceGates.Count;
        /// <summary>
        /// Changed and Changing both throw on subscribe and unsubscribe; only CollectionChanged
        /// carries notifications.
        /// </summary>
        public event EventHandler Changed
        {
            add => throw new NotSupportedException("This should not be in the interface and should never get called.");
            remove => throw new NotSupportedException("This should not be in the interface and should never get called.");
        }

        public event EventHandler Changing
        {
            add => throw new NotSupportedException("This should not be in the interface and should never get called.");
            remove => throw new NotSupportedException("This should not be in the interface and should never get called.");
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IEnumerator<Gate> GetEnumerator()
        {
            return _sourceGates.GetEnumerator();
        }

        public void SetSourceList(LocalObservableList<Gate> sourceGates)
        {
            if (sourceGates == null)
            {
                throw new ArgumentNullException(nameof(sourceGates));
            }

            // Detaching first keeps a replaced source from driving this proxy, and passing the
            // same list again does not subscribe it twice.
            UnregisterFromSourceGateEvents();
            _sourceGates = sourceGates;
            _sourceGates.CollectionChanged += OnSourceCollectionChanged;
            // The Reset lets a listener clear its view, and the following Add carries the whole
            // new list, which is empty for an empty source.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)_sourceGates));
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _sourceGates.GetEnumerator();
        }

        private void UnregisterFromSourceGateEvents()
        {
            if (_sourceGates != null)
            {
                _sourceGates.CollectionChanged -= OnSourceCollectionChanged;
            }
        }

        public void Dispose()
        {
            UnregisterFromSourceGateEvents();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            CollectionChanged?.Invoke(this, notifyCollectionChangedEventArgs);
        }
    }
}
