/*
 * Forwards context collection changes of one total focusing method context group to a handler and
 * adds the group to the original change arguments. It subscribes on construction and unsubscribes
 * once on Dispose.
 */
using System;
using System.Collections.Specialized;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Observes the context collection in a total focusing method context group instance and
    /// throw an event when the collection is changed.
    /// </summary>
    internal class TotalFocusingMethodContextGroupContextCollectionObserver : IDisposable
    {
        /// <summary>
        /// Cleared by Dispose; the null value makes later Dispose calls return at once.
        /// </summary>
        private ITotalFocusingMethodContextGroup _totalFocusingMethodContextGroup;
        private readonly ContextCollectionChangedHandler _contextCollectionChangedHandler;

        public TotalFocusingMethodContextGroupContextCollectionObserver(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, ContextCollectionChangedHandler contextCollectionChangedHandler)
        {
            contextCollectionChangedHandler.ThrowIfNull();
            _totalFocusingMethodContextGroup = totalFocusingMethodContextGroup;
            _contextCollectionChangedHandler = contextCollectionChangedHandler;
            // Subscribing in the constructor makes the observer live as soon as it exists, so no
            // separate start call is needed.
            _totalFocusingMethodContextGroup.ContextCollection
                .CollectionChanged += OnTotalFocusingMethodContextCollectionChanged;
        }

        public void Dispose()
        {
            if (_totalFocusingMethodContextGroup == null)
            {
                return;
            }
            _totalFocusingMethodContextGroup.ContextCollection.CollectionChanged -= OnTotalFocusingMethodContextCollectionChanged;
            _totalFocusingMethodContextGroup = null;
        }

        private void OnTotalFocusingMethodContextCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // The sender is replaced by the observed group, and the collection change arguments
            // are passed through as received.
            _contextCollectionChangedHandler(_totalFocusingMethodContextGroup, notifyCollectionChangedEventArgs);
        }

        /// <summary>
        /// Matches the callback signature that AllContextCollectionsObserver supplies for total
        /// focusing method groups.
        /// </summary>
        public delegate void ContextCollectionChangedHandler(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs);
    }
}
