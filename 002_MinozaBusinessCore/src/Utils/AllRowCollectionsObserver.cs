/*
 * Watches a list of context groups and, for each total focusing method group, changes to its
 * computation zone's DepthOffsetCount, and reports both kinds through one handler. A change to the
 * list rebuilds the per-group observers and is reported with GroupCollectionChanged set. A
 * per-group change is reported with that group attached. Phased-array groups are accepted but get
 * no observer, so they never produce a per-group report.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Observes all the row collections in a context group list instance and throw an event when
    /// the collections is changed.
    /// </summary>
    internal class AllRowCollectionsObserver : IDisposable
    {
        private readonly DisposableComposite _rowCollectionSubscribers;
        private readonly RowCollectionChangedHandler _rowCollectionChangedHandler;
        /// <summary>
        /// Set to null by Dispose, so later Dispose calls return early.
        /// </summary>
        private IContextGroupList _contextGroupList;

        public AllRowCollectionsObserver(IContextGroupList contextGroupList, RowCollectionChangedHandler rowCollectionChangedHandler)
        {
            rowCollectionChangedHandler.ThrowIfNull();

            _contextGroupList = contextGroupList;
            _rowCollectionChangedHandler = rowCollectionChangedHandler;
            _rowCollectionSubscribers = new DisposableComposite();

            // Subscribes to the list first and then to the groups. An unsupported group type
            // throws from SubscribeRowCollections after the list subscription is in place.
            _contextGroupList.CollectionChanged += OnContextGroupListCollectionChanged;
            SubscribeRowCollections();
        }

        public void Dispose()
        {
            if (_contextGroupList == null)
            {
                return;
            }

            _contextGroupList.CollectionChanged -= OnContextGroupListCollectionChanged;
            _contextGroupList = null;
            UnsubscribeRowCollections();
            _rowCollectionSubscribers.Dispose();
        }

        private void OnContextGroupListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Clears the composite before rebuilding, so it holds one observer per total focusing
            // method group entry now in the list. The handler runs after the rebuild.
            UnsubscribeRowCollections();
            SubscribeRowCollections();
            _rowCollectionChangedHandler(new RowCollectionChangedEventArgs());
        }

        private void SubscribeRowCollections()
        {
            foreach (var contextGroup in _contextGroupList)
            {
                switch (contextGroup)
                {
                    // Phased-array groups are matched here only so that they skip the default
                    // case, which throws InvalidOperationException. A group that implements both
                    // interfaces matches this case and is not observed.
                    case IPhasedArrayConventionalContextGroup _:
                        break;
                    case ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup:
                    {
                        var totalFocusingMethodContextGroupRowCollectionObserver =
                            new TotalFocusingMethodContextGroupRowCollectionObserver(totalFocusingMethodContextGroup,
                                OnTotalFocusingMethodRowCollectionChanged);
                        _rowCollectionSubscribers.Add(totalFocusingMethodContextGroupRowCollectionObserver);
                        break;
                    }
                    default:
                        throw new InvalidOperationException("Unsupported group type.");
                }
            }
        }

        private void UnsubscribeRowCollections()
        {
            _rowCollectionSubscribers.Clear();
        }

        /// <summary>
        /// The property change arguments are dropped, so the handler learns only which group
        /// changed.
        /// </summary>
        private void OnTotalFocusingMethodRowCollectionChanged(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            _rowCollectionChangedHandler(new RowCollectionChangedEventArgs(totalFocusingMethodContextGroup));
        }

        /// <summary>
        /// Either GroupCollectionChanged is true and no group is set, or it is false and the
        /// changed group is set.
        /// </summary>
        public class RowCollectionChangedEventArgs
        {
            public bool GroupCollectionChanged { get; }
            public ITotalFocusingMethodContextGroup TotalFocusingMethodContextGroup { get; }

            public RowCollectionChangedEventArgs()
            {
                GroupCollectionChanged = true;
            }

            public RowCollectionChangedEventArgs(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
            {
                totalFocusingMethodContextGroup.ThrowIfNull();

                GroupCollectionChanged = false;
                TotalFocusingMethodContextGroup = totalFocusingMethodContextGroup;
            }
        }

        public delegate void RowCollectionChangedHandler(RowCollectionChangedEventArgs contextCollectionChangedEventArgs);
    }
}
