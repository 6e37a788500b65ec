/*
 * Reports property changes of one total focusing method group's computation zone DepthOffsetCount
 * to a handler, together with the group. It subscribes on construction and unsubscribes once on
 * Dispose.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Observes the row collection in a total focusing method context group instance and
    /// throw an event when the collection is changed.
    /// </summary>
    internal class TotalFocusingMethodContextGroupRowCollectionObserver : IDisposable
    {
        private ITotalFocusingMethodContextGroup _totalFocusingMethodContextGroup;
        private readonly RowCollectionChangedHandler _rowCollectionChangedHandler;

        public TotalFocusingMethodContextGroupRowCollectionObserver(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, RowCollectionChangedHandler rowCollectionChangedHandler)
        {
            rowCollectionChangedHandler.ThrowIfNull();
            _totalFocusingMethodContextGroup = totalFocusingMethodContextGroup;
            _rowCollectionChangedHandler = rowCollectionChangedHandler;
            // The subscription is on the DepthOffsetCount object reached through ComputationZone.
            // Every PropertyChanged it raises is forwarded, whatever property name it carries.
            _totalFocusingMethodContextGroup.ComputationZone.DepthOffsetCount
                .PropertyChanged += OnTotalFocusingMethodRowCollectionChanged;
        }

        public void Dispose()
        {
            if (_totalFocusingMethodContextGroup == null)
            {
                return;
            }
            _totalFocusingMethodContextGroup.ComputationZone.DepthOffsetCount
                .PropertyChanged -= OnTotalFocusingMethodRowCollectionChanged;
            // Setting the group to null makes a repeat Dispose return early.
            _totalFocusingMethodContextGroup = null;
        }

        private void OnTotalFocusingMethodRowCollectionChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The sender is replaced by the observed group, and the property change arguments are
            // passed through unchanged.
            _rowCollectionChangedHandler(_totalFocusingMethodContextGroup, propertyChangedEventArgs);
        }

        /// <summary>
        /// AllRowCollectionsObserver supplies a handler of this shape and keeps only the group from
        /// each call.
        /// </summary>
        public delegate void RowCollectionChangedHandler(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, PropertyChangedEventArgs propertyChangedEventArgs);
    }
}
