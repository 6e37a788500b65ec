/*
 * Watches a list of context groups and every context collection inside them, and reports all
 * changes through one handler. A change to the list itself rebuilds the per-group observers and is
 * reported with GroupCollectionChanged set. A change inside one group's context collection is
 * reported with that group attached. Per-group observers live in a disposable composite that is
 * cleared and refilled on each list change, and Dispose ends both the list subscription and the
 * composite.
 */
using System;
using System.Collections.Specialized;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Observes all the context collections in a context group list instance and throw an event when
    /// the collections is changed.
    /// </summary>
    internal class AllContextCollectionsObserver : IDisposable
    {
        /// <summary>
        /// Holds one observer per group entry in the list; its contents are replaced whenever the
        /// list changes.
        /// </summary>
        private readonly DisposableComposite _contextCollectionSubscribers;
        private readonly ContextCollectionChangedHandler _contextCollectionChangedHandler;
        /// <summary>
        /// Set to null by Dispose, and that null value marks the observer as already disposed.
        /// </summary>
        private IContextGroupList _contextGroupList;

        public AllContextCollectionsObserver(IContextGroupList contextGroupList, ContextCollectionChangedHandler contextCollectionChangedHandler)
        {
            contextCollectionChangedHandler.ThrowIfNull();

            _contextGroupList = contextGroupList;
            _contextCollectionChangedHandler = contextCollectionChangedHandler;
            _contextCollectionSubscribers = new DisposableComposite();

            // The list subscription is made before the groups are subscribed, and a group of an
            // unsupported type makes the constructor throw from SubscribeContextCollections after
            // that subscription is in place.
            _contextGroupList.CollectionChanged += OnContextGroupListCollectionChanged;
            SubscribeContextCollections();
        }

        public void Dispose()
        {
            // A second Dispose returns here, so unsubscribing and disposing happen once.
            if (_contextGroupList == null)
            {
                return;
            }

            _contextGroupList.CollectionChanged -= OnContextGroupListCollectionChanged;
            _contextGroupList = null;
            UnsubscribeContextCollections();
            _contextCollectionSubscribers.Dispose();
        }

        private void OnContextGroupListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Clearing before resubscribing leaves the composite with one observer per group entry
            // now in the list, and the handler is called only after the rebuild.
            UnsubscribeContextCollections();
            SubscribeContextCollections();
            _contextCollectionChangedHandler(new ContextCollectionChangedEventArgs());
        }

        private void SubscribeContextCollections()
        {
            // Each phased-array group gets a context collection observer and each total focusing
            // method group gets its own. A group of any other type throws
            // InvalidOperationException, including when reached from a list change. A group that
            // implements both interfaces matches the phased-array case first.
            foreach (var contextGroup in _contextGroupList)
            {
                switch (contextGroup)
                {
                    case IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup:
                    {
                        var phasedArrayConventionalContextGroupCollectionObserver =
                            new PhasedArrayConventionalContextGroupContextCollectionObserver(phasedArrayConventionalContextGroup,
                                OnPhasedArrayConventionalContextGroupLawFormationChanged);
                        _contextCollectionSubscribers.Add(phasedArrayConventionalContextGroupCollectionObserver);
                        break;
                    }
                    case ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup:
                    {
                        var totalFocusingMethodContextGroupContextCollectionObserver =
                            new TotalFocusingMethodContextGroupContextCollectionObserver(totalFocusingMethodContextGroup,
                                OnTotalFocusingMethodContextCollectionChanged);
                        _contextCollectionSubscribers.Add(totalFocusingMethodContextGroupContextCollectionObserver);
                        break;
                    }
                    default:
                        throw new InvalidOperationException("Unsupported group type.");
                }
                    
            }
        }

        private void UnsubscribeContextCollections()
        {
            _contextCollectionSubscribers.Clear();
        }

        private void OnTotalFocusingMethodContextCollectionChanged(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            _contextCollectionChangedHandler(new ContextCollectionChangedEventArgs(totalFocusingMethodContextGroup));
        }

        /// <summary>
        /// Both per-group callbacks drop the collection change details and report only which group
        /// changed.
        /// </summary>
        private void OnPhasedArrayConventionalContextGroupLawFormationChanged(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            _contextCollectionChangedHandler(new ContextCollectionChangedEventArgs(phasedArrayConventionalContextGroup));
        }

        /// <summary>
        /// Exactly one of three states is set: the list changed and no group is set, or
        /// GroupCollectionChanged is false and a single phased-array or total focusing method group
        /// is set.
        /// </summary>
        public class ContextCollectionChangedEventArgs
        {
            public bool GroupCollectionChanged { get; }
            public IPhasedArrayConventionalContextGroup PhasedArrayConventionalContextGroup { get; }
            public ITotalFocusingMethodContextGroup TotalFocusingMethodContextGroup { get; }

            public ContextCollectionChangedEventArgs()
            {
                GroupCollectionChanged = true;
            }

            public ContextCollectionChangedEventArgs(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
            {
                phasedArrayConventionalContextGroup.ThrowIfNull();

                GroupCollectionChanged = false;
                PhasedArrayConventionalContextGroup = phasedArrayConventionalContextGroup;
            }

            public ContextCollectionChangedEventArgs(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
            {
                totalFocusingMethodContextGroup.ThrowIfNull();

                GroupCollectionChanged = false;
                TotalFocusingMethodContextGroup = totalFocusingMethodContextGroup;
            }
        }

        public delegate void ContextCollectionChangedHandler(ContextCollectionChangedEventArgs contextCollectionChangedEventArgs);
    }
}
