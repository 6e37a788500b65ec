/*
 * Keyed gate dictionary that, besides the usual collection notifications, relays changes of each
 * gate's EventType, PeakType and IsEnabled through three separate INotifyPropertyChanged objects.
 * On every collection change it unsubscribes from all the gates it was watching and subscribes
 * again to the gates now present. It keeps a list of those gates so that exactly the same handlers
 * can be removed later. Disposing stops the watching before the base dictionary is disposed.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// Gates by key, telling its listeners when the gates change and when the event type, peak
    /// type or enabled state of one of them changes.
    /// </summary>
    public class ObservableReadOnlyGateCollection<TKey> : ObservableDictionary<TKey, IGate>, IObservableReadOnlyGateCollection<TKey>
    {
        private readonly ChildPropertyChangedNotifier _childEventTypeChanged = new ChildPropertyChangedNotifier();
        private readonly ChildPropertyChangedNotifier _childPeakTypeChanged = new ChildPropertyChangedNotifier();
        private readonly ChildPropertyChangedNotifier _childIsEnabledChanged = new ChildPropertyChangedNotifier();
        /// <summary>
        /// The gates currently subscribed to. This list is needed because, by the time a collection
        /// change arrives, removed gates are no longer in Values and could not otherwise be
        /// unsubscribed.
        /// </summary>
        private readonly List<IGate> _observedGates = new List<IGate>();

        public ObservableReadOnlyGateCollection(INotificationLock notificationLock = null)
            : base(notificationLock)
        {
            CollectionChanged += OnCollectionChanged;
        }

        public INotifyPropertyChanged ChildEventTypeChanged => _childEventTypeChanged;

        public INotifyPropertyChanged ChildPeakTypeChanged => _childPeakTypeChanged;

        public INotifyPropertyChanged ChildIsEnabledChanged => _childIsEnabledChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CollectionChanged -= OnCollectionChanged;
                StopObservingGates();
            }

            base.Dispose(disposing);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rebuilds the whole subscription set on any change instead of using the event's added
            // and removed items, so each gate keeps exactly one handler per property even after
            // replacements or resets. For example, adding a third gate to two existing ones
            // detaches two gates and then attaches three.
            StopObservingGates();
            foreach (var gate in Values)
            {
                // Null entries are skipped and not recorded, so StopObservingGates never
                // dereferences a null gate.
                if (gate == null)
                    continue;
                gate.EventType.PropertyChanged += _childEventTypeChanged.OnChildPropertyChanged;
                gate.PeakType.PropertyChanged += _childPeakTypeChanged.OnChildPropertyChanged;
                gate.IsEnabled.PropertyChanged += _childIsEnabledChanged.OnChildPropertyChanged;
                _observedGates.Add(gate);
            }
        }

        private void StopObservingGates()
        {
            foreach (var gate in _observedGates)
            {
                gate.EventType.PropertyChanged -= _childEventTypeChanged.OnChildPropertyChanged;
                gate.PeakType.PropertyChanged -= _childPeakTypeChanged.OnChildPropertyChanged;
                gate.IsEnabled.PropertyChanged -= _childIsEnabledChanged.OnChildPropertyChanged;
            }

            _observedGates.Clear();
        }

        /// <summary>
        /// Passes on the changes of one property of the gates, the gate property being the sender.
        /// </summary>
        private sealed class ChildPropertyChangedNotifier : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                PropertyChanged?.Invoke(sender, e);
            }
        }
    }
}
