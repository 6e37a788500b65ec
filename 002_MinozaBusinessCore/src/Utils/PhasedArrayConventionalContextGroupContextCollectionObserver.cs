/*
 * Forwards context collection changes of one phased-array context group to a handler and adds the
 * group itself to the original change arguments. It subscribes in the constructor and stays
 * subscribed until Dispose.
 */
using System;
using System.Collections.Specialized;
using BaseUtil.Net.Extensions;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Observes the context collection in a phased array conventional context group instance and
    /// throw an event when the collection is changed.
    /// </summary>
    internal class PhasedArrayConventionalContextGroupContextCollectionObserver : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose; the null value marks the observer as disposed, so repeat Dispose
        /// calls return early.
        /// </summary>
        private IPhasedArrayConventionalContextGroup _phasedArrayConventionalContextGroup;
        private readonly ContextCollectionChangedHandler _contextCollectionChangedHandler;

        public PhasedArrayConventionalContextGroupContextCollectionObserver
            (IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, ContextCollectionChangedHandler contextCollectionChangedHandler)
        {
            contextCollectionChangedHandler.ThrowIfNull();
            _phasedArrayConventionalContextGroup = phasedArrayConventionalContextGroup;
            _contextCollectionChangedHandler = contextCollectionChangedHandler;
            _phasedArrayConventionalContextGroup.ContextCollection.CollectionChanged += OnPhasedArrayConventionalContextCollectionChanged;
        }

        public void Dispose()
        {
            if (_phasedArrayConventionalContextGroup == null)
            {
                return;
            }

            // Removing the same method that was added ends notifications from this group.
            _phasedArrayConventionalContextGroup.ContextCollection.CollectionChanged -= OnPhasedArrayConventionalContextCollectionChanged;
            _phasedArrayConventionalContextGroup = null;
        }

        private void OnPhasedArrayConventionalContextCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Passes the notification arguments through unchanged, so the handler sees the action
            // and items of the original collection change.
            _contextCollectionChangedHandler(_phasedArrayConventionalContextGroup, notifyCollectionChangedEventArgs);
        }

        /// <summary>
        /// The handler receives the observed group instead of the sender, along with the change
        /// arguments.
        /// </summary>
        public delegate void ContextCollectionChangedHandler(IPhasedArrayConventionalContextGroup totalFocusingMethodContextGroup, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs);
    }
}
